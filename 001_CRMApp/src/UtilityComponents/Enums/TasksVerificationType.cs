/*
 * Task verification kinds, numbered 1 for FieldInvestigation and 2 for TeleVerification.
 */
namespace CRMApp.UtilityComponents
{
    public enum TasksVerificationType
    {
        FieldInvestigation = 1,
        TeleVerification = 2
    }
}
