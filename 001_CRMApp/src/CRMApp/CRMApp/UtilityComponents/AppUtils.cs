/*
 * Shared static helpers: regex patterns for date-of-birth and PAN-style input, a reverse lookup
 * from selected text to a master key, and a KYC dedupe check that turns the service's JSON reply
 * into a model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CRMApp.Models.CRM;
using CRMApp.ServiceCalls;
using Newtonsoft.Json;

namespace CRMApp.UtilityComponents
{
    public static class AppUtils
    {
        public static class RegexValidators
        {
            /// <summary>
            /// Matches dd-MM-yyyy with day 01 to 31 and month 01 to 12 only; day 31 with month 02
            /// still passes, since month lengths are not checked.
            /// </summary>
            public const string DateOfBirth = @"^(0[1-9]|[12][0-9]|3[01])-(0[1-9]|1[0-2])-\d{4}$";
            /// <summary>
            /// Five uppercase letters, four digits, then one uppercase letter; lowercase input
            /// fails.
            /// </summary>
            public const string PANCardValidator = @"^[A-Z]{5}[0-9]{4}[A-Z]$";
        }

        /// <summary>
        /// Takes the text at items[index] and returns the key of the first master entry whose value
        /// equals it exactly, or null when none match; an index outside items throws.
        /// </summary>
        public static int? GetMasterIdBySelectedText(Dictionary<int, string> master, List<string> items, int index)
        {
            var text = items[index];
            return master.Where(m => m.Value == text).Select(m => (int?)m.Key).FirstOrDefault();
        }

        public static async Task<CustomerDuplicateCheckModel> ValidateCustomerKYC(string idNumber, CustomerIdentifier idType, int entityType)
        {
            var result = await CRMCalls.GetCustomerDedupeCheck(idNumber, idType, entityType);
            // An empty reply or the literal text "null" yields null instead of a deserialized
            // model.
            return string.IsNullOrEmpty(result) || result == "null" ? null : JsonConvert.DeserializeObject<CustomerDuplicateCheckModel>(result);
        }
    }
}
