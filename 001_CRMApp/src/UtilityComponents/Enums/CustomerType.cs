/*
 * Customer kinds; Individual, the only member, is 0.
 */
namespace CRMApp.UtilityComponents
{
    public enum CustomerType
    {
        Individual = 0
    }
}
