/*
 * Holds two int limits, one for the customer and one for the guarantor.
 */
namespace CRMApp.Models.CRM
{
   public class CustomerGuarrantorLimitDTO
    {
        public int CustomerLimit { get; set; }
        public int GuarrantorLimit { get; set; }
    }
}
