using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Channels a lead came from, numbered 0 to 16 in declaration order, with Others at 9 in the
    /// middle. Only some members carry a description, so code that reads display text must also
    /// handle members without one.
    /// </summary>
    public enum LeadSource
    {
        DSA = 0,
        Consultant,
        Dealer,
        Customer,
        DST,
        Website,
        BSP,
        [Description("Referral")] Referral,
        [Description("Tele Calling")] TeleCalling,
        Others,
        [Description("Money Lender")] MoneyLender,
        Branch,
        Hardware,
        [Description("Email")] EmailId,
        WhatsApp,
        [Description("Camp / Meetup")] CampMeetup,
        [Description("CRM App")] CrmppApp
    }
}
