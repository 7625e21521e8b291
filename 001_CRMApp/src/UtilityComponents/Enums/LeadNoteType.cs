using System.ComponentModel;

namespace CRMApp.UtilityComponents
{
    /// <summary>
    /// Kinds of note on a lead, numbered 0 to 4 from Call to Others, each with display text.
    /// </summary>
    public enum LeadNoteType
    {
        [Description("Call")] Call,
        [Description("Demo")] Demo,
        [Description("Feedback")] Feedback,
        [Description("Reminder")] Reminder,
        [Description("Others")] Others
    }
}
