using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CRMApp.Models.CRM
{
    public class CAMLiveStockDTO
    {
        public CattleStockDTO objCattleStockDTO { get; set; }
        public List<LiveStockSavingDetailDTO> objLiveStockSavingDetailDTOs { get; set; }
        public LiveStockAssetDetailDTO objLiveStockAssetDetailDTOs { get; set; }
        public ObservableCollection<LiveStockAdditionalIncomeDTO> objLiveStockAdditionalIncomeDTOs { get; set; }
        public ObservableCollection<ExpenseAssessmentDTO> lstExpenseAssessmentDTOs { get; set; }
    }

    public class CattleStockDTO
    {
        /// <summary>
        /// Yes=6//Some Cow's Milk is Sold, Yes=7// ALL Cow's Milk is Sold, No=8//No Milk is sold
        /// </summary>
        public UtilityComponents.enumIsDesiCowCalculated IsMilkSold { get; set; }
        public UtilityComponents.enumIsDesiCowCalculated IsDesiCowCalculated { get; set; }
        /// <summary>
        /// For Mixed Type, the price per Litre will be only needed for user, so load only Cow,Desi and Goat,
        /// Price Per Litre doesnt have any signifiance for this object in Mixed Case..................
        /// </summary>
        public ObservableCollection<CattleDetailDTO> lstCattleDetailDTOs { get; set; }
        public int TotalCattleMaintenance { get; set; }
        public int MonthlyHouseholdExpense { get; set; }
    }

    public class CattleDetailDTO
    {
        public Guid CattleDetailUniqueID { get; set; }
        public UtilityComponents.enumLiveStockCattleType CattleType { get; set; }
        public int LactatingCount { get; set; }
        public int DryCount { get; set; }
        public int Cost { get; set; }
        public int MilkProduction { get; set; }
        public int HouseholdConsumption { get; set; }
        public int PricePerLitre { get; set; }
        /// <summary>
        /// Monthly Sales in Rupees = :- 
        /// recorded production * price per litre (Type=Cow|Desi|Goat)
        /// TotalProduction * mixed price, when Cattle type is Mixed
        /// </summary>
        public int TotalProductionMixed { get; set; }
    }

    public class LiveStockSavingDetailDTO
    {
        public enumSavingDetailTypes SavingDetail { get; set; }//Title the Savings/Deposits
        public int Amount { get; set; }// Value(savings/deposits) = Amt/EMI
        public int EMI { get; set; }
    }

    public class LiveStockAssetDetailDTO
    {
        public int AgricultureLand { get; set; }
        public int House { get; set; }
        public int vehicle { get; set; }
        public int Cash { get; set; }
        public int Others { get; set; }
    }

    public class LiveStockAdditionalIncomeDTO
    {
        public Guid UniqueAdditionalIncomeId { get; set; }
        public UtilityComponents.enumTypesOfIncome TypesOfIncome { get; set; }
        public UtilityComponents.enumRelations EmployeeRelation { get; set; }
        public UtilityComponents.enumProofOfIncome ProofOfIncome { get; set; }
        public int MonthlyAmount { get; set; }
        /// <summary>
        /// AnnualIncome=AI
        /// (AI * 70% )/12*1 =Monthly Income
        /// </summary>
        public int TotalIncome { get; set; }
    }

    public class ExpenseAssessmentDTO
    {
        public Guid UniqueExpenseId { get; set; }
        public ExpenseAssessmentTypesDTO ExpenseAssessmentTypesDTOs { get; set; }
        public enumLoanTypes LoanType { get; set; }
    }

    public class ExpenseAssessmentTypesDTO
    {
        public int LoanAmount { get; set; }
        public int Tenure { get; set; }
        public int NoOfLeftEMI { get; set; }
        public int EMI { get; set; }
        public int OutstandingAmount { get; set; }
        public int other { get; set; }
    }
}
