/*
 * Enumerations for savings types, loan types, sales frequency, seasonality, business types, units,
 * cylinder size and inventory type. Numbering differs between them: some start at 1 and others at
 * 0, so code that stores or casts the ints must use each enum's own values.
 */
using System.ComponentModel;

namespace CRMApp.Models.CRM
{
    public enum enumSavingDetailTypes
    {
        RD = 1,
        FD = 2,
        Insurance = 3,
        Anyother = 4
    }
    /// <summary>
    /// Description attributes attach display text that differs from the member names, so HomeLoan
    /// carries "Home Loan".
    /// </summary>
    public enum enumLoanTypes
    {
        [Description("Home Loan")] HomeLoan = 1,
        [Description("Vehicle Loan")] VehicleLoan = 2,
        [Description("Personal Loan")] PersonalLoan = 3,
        [Description("Business Loan")] BusinessLoan = 4,
        [Description("Gold Loan")] GoldLoan = 5,
        [Description("Others")] Others = 6
    }
    public enum DayOrMonth
    {
        [Description("Per Day")] Day = 1,
        [Description("Per Month")] Month = 2
    }
    /// <summary>
    /// Starts at 1, so a default enuSales value is 0 and matches no named member.
    /// </summary>
    public enum enuSales
    {
        [Description("Per Day")] PerDay = 1,
        [Description("Weekly")] Weekly = 2,
        [Description("Monthly")] Monthly = 3,
        [Description("Yearly")] Yearly = 4
    }
    public enum enuSeasonility
    {
        Peak = 1,
        Low = 2,
        Normal = 3
    }
    public enum enumProductMonthlySale
    {
        [Description("Grocery")] Grocery = 1,
        [Description("Dairy")] Dairy = 2,
        [Description("Vegetables")] Vegetables = 3,
        [Description("Others")] Others = 4
    }
    public enum enumUnitTypes
    {
        /// <summary>
        /// Starts at 0, so an unset unit field reads as Nos.
        /// </summary>
        [Description("Nos")] Nos = 0,
        [Description("Kg")] Kg = 1,
        [Description("Litre")] Litre = 2,
        [Description("Metre")] Metre = 3,
        [Description("Dozen")] Dozen = 4
    }
    public enum enumTypeOfBusinesses
    {
        [Description("Eatery")] Eatery = 0,
        [Description("Salon / Beauty Parlour")] Salon = 1,
        [Description("Tailoring")] Tailoring = 2,
        [Description("Repair Shop")] RepairShop = 3,
        [Description("Others")] Others = 4
    }
    public enum enumEmployeePaid
    {
        Daily = 0,
        Weekly = 1,
        Monthly = 2
    }
    public enum enumTradingBusiness
    {
        /// <summary>
        /// Yes is 0 in each of the four yes/no enums, so an unset value reads as Yes rather than
        /// No.
        /// </summary>
        Yes = 0,
        No = 1
    }
    public enum enumDigPayments
    {
        Yes = 0,
        No = 1
    }
    public enum enumOnlineDelivery
    {
        Yes = 0,
        No = 1
    }
    public enum enumRegisterMaintenance
    {
        Yes = 0,
        No = 1
    }
    public enum enumSizeOfCylinder
    {
        /// <summary>
        /// The descriptions carry the display text, including each cylinder's weight.
        /// </summary>
        [Description("Domestic (14.2 Kg)")] Domestic = 0,
        [Description("Commercial (19 Kg)")] Commercial = 1
    }
    public enum enumInventoryType
    {
        Finished = 1,
        SemiFinished = 2,
        Raw = 3
    }
}
