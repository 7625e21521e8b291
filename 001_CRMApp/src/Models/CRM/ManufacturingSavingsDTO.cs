/*
 * One saving entry: its enumSavingDetailTypes kind, with a whole-number amount and EMI.
 */
using CRMApp.UtilityComponents;

namespace CRMApp.Models.CRM
{
    public class ManufacturingSavingsDTO
    {
        public enumSavingDetailTypes SavingDetailTypes { get; set; }
        public int Amount { get; set; }
        public int EMI { get; set; }
    }
}
