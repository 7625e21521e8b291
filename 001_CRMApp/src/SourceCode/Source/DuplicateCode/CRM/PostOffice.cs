namespace CRMApp.Models.CRM
{
    public class PostOffice
    {
        public int PostOfficeId { get; set; }
        public string PostOfficeName { get; set; }
        public int PinCode { get; set; }
        public int OrganizationId { get; set; }
        /// <summary>
        /// Gets or sets the error message. To Inform the User about the action occured in the server for his request
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get; set; }
    }
}
