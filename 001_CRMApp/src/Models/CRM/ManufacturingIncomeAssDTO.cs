/*
 * Holds a manufacturing business's income-assessment figures as whole-number ints. Business costs
 * come first, then household costs prefixed House, and each defaults to 0 when not set.
 */
namespace CRMApp.Models.CRM
{
    public class ManufacturingIncomeAssDTO
    {
        public int Salary { get; set; }
        public int Rent { get; set; }
        public int Electricity { get; set; }
        public int Transportation { get; set; }
        public int Telephone { get; set; }
        public int OtherExpenses { get; set; }
        public int RelativesSalary { get; set; }
        public int RentalIncome { get; set; }
        public int FoodandClothing { get; set; }
        public int HouseRent { get; set; }
        public int HouseElectricity { get; set; }
        public int Education { get; set; }
        public int HouseTelephone { get; set; }
        public int HouseOtherExpenses { get; set; }
    }
}
