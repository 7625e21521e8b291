// Stand-in for the lender's CRM backend: Utility/GetEMIAmount, the instalment computed from principal, yearly rate, instalments, EMI type and frequency.

namespace CrmServer
{
    public sealed partial class Api
    {
        // InstallmentTypes: Monthly, Bi-Monthly, Quarterly, Half Yearly (months per instalment); Weekly, Bi Weekly, Daily, 15Days, 10Days (days); Yearly.
        static readonly int[] Months = { 1, 2, 3, 6, 0, 0, 0, 0, 0, 12 };
        static readonly int[] Days = { 0, 0, 0, 0, 7, 14, 1, 15, 10, 0 };
        static readonly int[] YearDays = { 365, 360, 364 };

        void Utility()
        {
            Get("Utility/GetEMIAmount", q =>
            {
                decimal p = q.Dec("Principal"), yearly = q.Dec("YearlyInterest") / 100m;
                int n = q.Int("Duration"), type = q.Int("InstallmentType"), diy = YearDays[Math.Clamp(q.Int("DaysInYear"), 0, 2)];
                if (p <= 0 || n <= 0 || type < 0 || type >= Months.Length) throw new Fail("Invalid EMI inputs");
                var rate = Months[type] > 0 ? yearly * Months[type] / 12m : yearly * Days[type] / diy;   // interest per instalment period
                decimal emi;
                if (q.Int("EMIType") == 2 && rate > 0)   // reducing balance
                {
                    var f = Math.Pow(1 + (double)rate, n);
                    emi = p * rate * (decimal)(f / (f - 1));
                }
                else emi = (p + p * rate * n) / n;       // flat
                return Math.Round(emi, 2, MidpointRounding.AwayFromZero);
            });
        }
    }
}
