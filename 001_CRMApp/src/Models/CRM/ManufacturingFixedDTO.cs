/*
 * Describes one fixed loan obligation of a manufacturing business: a Guid id, the enumLoanTypes
 * kind, and a nested figures object that stays null until assigned.
 */
using CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class ManufacturingFixedDTO
    {
        public Guid UniqueId { get; set; }
        public enumLoanTypes LoanType { get; set; }
        public ManufacturingFixedTypesDTO objManufacturingFixedTypesDTO { get; set; }
    }

    public class ManufacturingFixedTypesDTO
    {
        public int LoanAmount { get; set; }
        public int Tenure { get; set; }
        public int NoOfLeftEMI { get; set; }
        public int EMI { get; set; }
        public int OutstandingAmount { get; set; }
    }
}
