/*
 * Declares 20 validation kinds numbered implicitly from 0 to 19, so inserting a member mid-list
 * renumbers every later one; PANCardValidator is the default 0.
 */
namespace CRMApp.UtilityComponents
{
    public enum RegexValidations
    {
        PANCardValidator,
        CustomerFirstName,
        CustomerLastName,
        CustomerContactNumber,
        Passport,
        RationCard,
        DrivingLicense,
        FatherName,
        EMail,
        AliasName,
        AddressLine,
        AddressLine2,
        State,
        Zipcode,
        TINNumber,
        GSTNNO,
        AadharCardValidator,
        PincodeValidator,
        WhiteListChars,
        IFSCCodeValidator,
    }
}
