/*
 * Collateral categories, each with display text in a DescriptionAttribute. Values start at 1 and
 * count up implicitly through Trade at 21, while Others is pinned at 99.
 */
using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    public enum CollateralCategoryTypes
    {
        /// <summary>
        /// Starting at 1 makes Residential_Land 2 and Agricultural_Land 3, and so on. Inserting or
        /// reordering a member above Others shifts every later stored value.
        /// </summary>
        [Description("Residential Individual")]
        Residential_Individual = 1,
        [Description("Residential Land")]
        Residential_Land,
        [Description("Agricultural Land")]
        Agricultural_Land,
        [Description("Commercial Land")]
        Commercial_Land,
        [Description("Commercial Building")]
        Commercial_Building,
        [Description("Insurance")]
        Insurance,
        [Description("Fixed Deposit")]
        FixedDeposit,
        [Description("Bonds")]
        Bonds,
        [Description("Mutual Funds")]
        MutualFunds,
        [Description("Debentures")]
        Debentures,
        [Description("Shares")]
        Shares,
        /// <summary>
        /// This combined entry is 12. The separate Equipment, Machinary and Plant members follow as
        /// 14, 15 and 16.
        /// </summary>
        [Description("Plant Machinary Equipment")]
        PlantMachinaryEquipment,
        [Description("Residential Flat")]
        Residential_Flat,
        [Description("Equipment")]
        Equipment,
        [Description("Machinary")]
        Machinary,
        [Description("Plant")]
        Plant,
        [Description("Bank Guarantee")]
        BankGuarantee,
        [Description("Personal Guarantee")]
        PersonalGuarantee,
        [Description("Corporate Guarantee")]
        CorporateGuarantee,
        [Description("Govt Guarantee")]
        GovtGuarantee,
        [Description("Trade")]
        Trade,
        /// <summary>
        /// Pinned at 99 rather than taking 22 after Trade, so members inserted before it leave its
        /// stored value unchanged.
        /// </summary>
        [Description("Others")]
        Others = 99,
    }
}
