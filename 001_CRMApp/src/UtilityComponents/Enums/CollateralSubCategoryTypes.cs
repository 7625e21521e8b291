/*
 * Subcategory codes for each collateral kind, each enum in its own block of values: property 1–7,
 * insurance 11–12, guarantees 21–25, debtors 31–32, PmmeCategoryTypes 41–46, mutual funds 51–52,
 * FD 61–62, bonds 71–72 and shares 81–82. No value repeats across these enums, so a number alone
 * tells which one it belongs to. Every block has an Others member, but it is not always the
 * highest value: in PmmeCategoryTypes, Others is 45 and Machineries is 46.
 */
namespace CRMApp.UtilityComponents
{
    public enum PropertyTypes
    {
        Land = 1,
        FlatWithDocument = 2,
        IndependentHouse = 3,
        MultiStoryBuilding = 4,
        SpecialPurpose = 5,
        FlatWithoutDocument = 6,
        Others = 7
    }
    public enum InsuranceTypes
    {
        Individual = 11,
        Others = 12
    }
    public enum ThirdPartyGuaranteeTypes
    {
        BankTypeGuarantee = 21,
        PersonalGuaranteeTypes = 22,
        CorporateGuaranteeTypes = 23,
        GovernmentTypeGuaranteeTypes = 24,
        Others = 25
    }
    public enum DebtorsTypes
    {
        CarLoon = 31,
        Others = 32
    }
    public enum PmmeCategoryTypes
    {
        ClothingWorkShop = 41,
        Jewellery = 42,
        ElectronicEquip = 43,
        Furniture = 44,
        Others = 45,
        Machineries = 46
    }
    public enum MutualFundTypes
    {
        Basic = 51,
        Others = 52
    }
    public enum FDTypes
    {
        FDBasic = 61,
        Others = 62
    }
    public enum BondsTypes
    {
        BondBasic = 71,
        Others = 72
    }
    public enum SharesTypes
    {
        SharesBasic = 81,
        Others = 82
    }
}
