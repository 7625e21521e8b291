/*
 * One task row, with read-only display strings derived from the date and the workflow id.
 */
using System;

namespace CRMApp.Models
{
    public class BulkDocViewModel
    {
        public int TaskDataId { get; set; }
        public int TaskTypeId { get; set; }
        public int WorkflowDataId { get; set; }
        public int? VehicleId { get; set; }
        public string CustomerName { get; set; }
        public string TaskDesc { get; set; }
        public string WorkflowDesc { get; set; }
        public DateTime TaskInitiatedOn { get; set; }
        /// <summary>
        /// Drops the time part and formats as two-digit day, two-digit month and four-digit year
        /// separated by hyphens.
        /// </summary>
        public string strInitiatedOn { get { return TaskInitiatedOn.Date.ToString("dd-MM-yyyy"); } }
        /// <summary>
        /// WorkflowDataId 55 becomes "# 55".
        /// </summary>
        public string strWorkflowDataId { get { return "# " + WorkflowDataId; } }
    }
}
