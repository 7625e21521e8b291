/*
 * Row data for an FI list entry, linking a task to a customer, its FI audit, optional result and
 * question set; strCustomId shows customer 42 as "# 42".
 */
namespace CRMApp.Models.FI
{
    public class FIListModel
    {
        public int TaskDataId { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string RelationName { get; set; }
        public string Status { get; set; }
        public int? FIResult { get; set; }
        public int FIAuditId { get; set; }
        public int? QuestionSetId { get; set; }
        public bool IsFI { get; set; }
        public string strCustomId { get { return "# " + CustomerId; } }
    }
}
