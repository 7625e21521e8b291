/*
 * Holds mutable static state that the whole app shares (session user and organisation, server base
 * addresses, image sizing limits, cached customer and lookup lists), plus two string helpers for
 * enum labels and masking. Every field is static, so a value written by one screen is what every
 * other screen reads next.
 */
using CRMApp.Models;
using CRMApp.Models.CRM;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Xamarin.Essentials;

namespace CRMApp.UtilityComponents
{
    public class AppConstants
    {
        public static string user_id = "0";
        public static int LoanType = 0;
        public static string organisation_id = "";
        public static LoginModel loginModel = new LoginModel();
        public static string BaseUrlUAT = "https://staging.backend.example/apiacetestuat/api/"; //UAT server
        public static string BaseUrlDEV = "https://staging.backend.example/apiacetest/api/"; //DEV SERVER
        public static string BaseUrlLive = string.Empty;
        public static string BaseUrlLocal = "http://10.10.1.235/apiacetestuat/api/"; //local server
        // temp url
        public static string ClientUrlUAT = "https://staging.clients.example/api";
        public static string ClientUrlLive = "https://apps.backend.example/api";
        public static string BaseUrlTemp = "https://staging.backend.example/apiacetesttemp/api/"; //temp server
        public static string BaseAWSURL = "https://imageapi.example/Prod/";
        /// <summary>
        /// Declares two fields in one statement: BaseUrl starts empty, and ClientCode starts as
        /// "enterprise".
        /// </summary>
        public static string BaseUrl = "",ClientCode = "enterprise";
        public static bool InValidVersion = false;
        public static int AppVersion = 32;
        public static string BTDevice = string.Empty;
        /// <summary>
        /// These sizes are const, so their values are compiled into each place that uses them, and
        /// changing them means rebuilding that code too.
        /// </summary>
        public const int imgQuality = 100;
        public const int ImgHeight = 450;
        public const int ImgWidth = 400;
        public const int PixelDimension = 380;
        public const int PhotoSize = 100;
        public static bool Loading = false;
        public static string AppTitle = "SOURCE CLOUD";
        public static int CustomerMinAge = 0;
        public static int CustomerMaxAge = 0;
        public static string UserAgent = "";
        public static string IMEI = "";
        public static int LoginType = 1;
        public static bool IsAPIPresent = true;
        public static bool IsDetailView = false;  // to check Detail view or basic view

        public static CustomerModal customerData = new CustomerModal();

        public static List<OrganizationUDF> OrgUdf = new List<OrganizationUDF>();

        public static List<CountryAddress> lstAddress = new List<CountryAddress>();
        
        public static string AppVerName = "";
        public static bool IsContactEditFromLead = true;
        public const int AppProductId = 1;
        public static bool IsContactfromBorrowerPage = false;
        public static int ContactRepairId = 0;

        /// <summary>
        /// Finds the enum member by its name and returns the text of its first
        /// DescriptionAttribute. For an undefined value or a combined flags value, ToString gives
        /// text such as "7" or "A, B", GetMember finds no match, and the plain ToString text is
        /// returned.
        /// </summary>
        public static string GetEnumDescription(Enum enumName)
        {
            MemberInfo[] memInfo = enumName.GetType().GetMember(enumName.ToString());
            if (memInfo != null && memInfo.Length > 0)
            {
                // Passing false looks only at attributes declared on the member itself.
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attrs != null && attrs.Length > 0)
                {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }
            return enumName.ToString();
        }
        /// <summary>
        /// Replaces all but the last lastUnmaskCharCount characters with 'X'. For example,
        /// "1234567890" with 4 gives six X's followed by "7890".
        /// </summary>
        public static string GetMaskedText(string OriginalText, int lastUnmaskCharCount)
        {
            if (string.IsNullOrEmpty(OriginalText))
            {
                // Null or empty input gives null, not an empty string.
                return null;
            }
            string OutputText = string.Empty;
            int Length = OriginalText.Length;
            if (Length > lastUnmaskCharCount)
                OutputText = new String('X', (Length - lastUnmaskCharCount)) + OriginalText.Substring(Length - lastUnmaskCharCount);
            else
                OutputText = OriginalText;
            return OutputText;
        }
    }
}
