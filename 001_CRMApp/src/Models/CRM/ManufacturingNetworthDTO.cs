/*
 * Holds a manufacturing business's asset figures as int values plus a list of saving entries.
 * Unlike TradingNetworthDTO, it has no Receivables or Payables fields.
 */
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class ManufacturingNetworthDTO
    {
        public int CashinHand { get; set; }
        public int CashatBank { get; set; }
        public int DepositsOrInsurance { get; set; }
        public int Chitfunddeposits { get; set; }
        public int OutstandingAmount { get; set; }
        public int LandOrBuildingOrHouse { get; set; }
        public int Machinery { get; set; }
        public int FurnitureandFixtures { get; set; }
        public int Vehicle { get; set; }
        public int Others { get; set; }
        /// <summary>
        /// This list is null until assigned, so it must be created before entries are added.
        /// </summary>
        public List<ManufacturingSavingsDTO> lstManufacturingSavingsDTO { get; set; }
    }
}
