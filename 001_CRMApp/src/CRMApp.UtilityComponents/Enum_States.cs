/*
 * Declares 37 state and union territory constants numbered 1 to 37, each with a Description
 * attribute giving its display text. Only the first member has an explicit value, and every later
 * one is its predecessor plus one. Inserting a member anywhere but the end therefore renumbers
 * every member below it: placing one before Puducherry would move Puducherry from 36 to 37 and
 * Orissa from 37 to 38. Because numbering starts at 1, the default value 0 names no member.
 */
namespace CRMApp.UtilityComponents
{
    public enum States
    {
        /// <summary>
        /// The explicit 1 sets the base; without it AndhraPradesh would be 0 and every member would
        /// shift down by one.
        /// </summary>
        [System.ComponentModel.Description("Andhra Pradesh")]
        AndhraPradesh = 1,
        [System.ComponentModel.Description("Arunachal Pradesh")]
        ArunachalPradesh,
        [System.ComponentModel.Description("Assam")]
        Assam,
        [System.ComponentModel.Description("Bihar")]
        Bihar,
        [System.ComponentModel.Description("Chhattisgarh")]
        Chhattisgarh,
        [System.ComponentModel.Description("Goa")]
        Goa,
        [System.ComponentModel.Description("Gujarat")]
        Gujarat,
        [System.ComponentModel.Description("Haryana")]
        Haryana,
        [System.ComponentModel.Description("Himachal Pradesh")]
        HimachalPradesh,
        /// <summary>
        /// Unlike the other multi-word entries, this Description has no space, so its display text
        /// reads JammuKashmir.
        /// </summary>
        [System.ComponentModel.Description("JammuKashmir")]
        JammuKashmir,
        [System.ComponentModel.Description("Jharkhand")]
        Jharkhand,
        [System.ComponentModel.Description("Karnataka")]
        Karnataka,
        [System.ComponentModel.Description("Kerala")]
        Kerala,
        [System.ComponentModel.Description("Madhya Pradesh")]
        MadhyaPradesh,
        [System.ComponentModel.Description("Maharashtra")]
        Maharashtra,
        [System.ComponentModel.Description("Manipur")]
        Manipur,
        [System.ComponentModel.Description("Meghalaya")]
        Meghalaya,
        [System.ComponentModel.Description("Mizoram")]
        Mizoram,
        [System.ComponentModel.Description("Nagaland")]
        Nagaland,
        /// <summary>
        /// Odisha is 20 and Orissa, at the end, is 37; they are separate values, each with its own
        /// Description text.
        /// </summary>
        [System.ComponentModel.Description("Odisha")]
        Odisha,
        [System.ComponentModel.Description("Punjab")]
        Punjab,
        [System.ComponentModel.Description("Rajasthan")]
        Rajasthan,
        [System.ComponentModel.Description("Sikkim")]
        Sikkim,
        [System.ComponentModel.Description("Tamil Nadu")]
        TamilNadu,
        [System.ComponentModel.Description("Telangana")]
        Telangana,
        [System.ComponentModel.Description("Tripura")]
        Tripura,
        [System.ComponentModel.Description("Uttar Pradesh")]
        UttarPradesh,
        [System.ComponentModel.Description("Uttarakhand")]
        Uttarakhand,
        [System.ComponentModel.Description("West Bengal")]
        WestBengal,
        [System.ComponentModel.Description("New Delhi")]
        NewDelhi,
        [System.ComponentModel.Description("Andaman And Nicobar Islands")]
        AndamanAndNicobar,
        [System.ComponentModel.Description("Chandigarh")]
        Chandigarh,
        [System.ComponentModel.Description("Dadra And Nagar Haveli")]
        DadraNagarHaveli,
        [System.ComponentModel.Description("Daman And Diu")]
        DamanAndDiu,
        [System.ComponentModel.Description("Lakshadweep")]
        Lakshadweep,
        [System.ComponentModel.Description("Puducherry")]
        Puducherry,
        /// <summary>
        /// As the last member, this is the only place a new value can be appended without changing
        /// any existing number.
        /// </summary>
        [System.ComponentModel.Description("Orissa")]
        Orissa,
    }
}
