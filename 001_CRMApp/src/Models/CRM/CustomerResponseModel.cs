/*
 * Wraps one customer record in the objCustomer property; the record carries ids, names, creator,
 * status and an error message.
 */
namespace CRMApp.Models.CRM
{
    public class CustomerResponseModel
    {
        public ObjCustomer objCustomer { get; set; }
    }

    public class ObjCustomer
    {
        public int CustomerId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int CreatedBy { get; set; }
        public int StatusId { get; set; }
        public string ErrorMessage { get; set; }
    }
}
