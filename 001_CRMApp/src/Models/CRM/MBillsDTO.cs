/*
 * Records one bill's date and decimal amount, tagged with three Guid identifiers that default to
 * Guid.Empty.
 */
using System;

namespace CRMApp.Models.CRM
{
    public class MBillsDTO
    {
        public Guid SalesUniqueId { get; set; }
        public Guid PurchaseUniqueId { get; set; }
        public Guid WageUniqueId { get; set; }
        public DateTime BillDate { get; set; }
        public decimal BillAmount { get; set; }
    }
}
