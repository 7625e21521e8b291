/*
 * Models the user's task dashboard. It covers counts of pending and repair items, counts per
 * workflow type, to-do rows for individual tasks and approval submissions. Task documents travel
 * with both the to-do rows and the approval model. Each document can carry temporary uploads as
 * base64 text keyed by a Guid. The approval model takes its question set and answers from the FI
 * models namespace.
 */
using CRD = CRMApp.UtilityComponents;
using FIModels = CRMApp.Models.FI;
using System;
using System.Collections.Generic;

namespace CRMApp.Models.CRM
{
    public class TasksCount
    {
        public int LeadPending { get; set; }
        public int LeadRepair { get; set; }
        public int ContactPending { get; set; }
        public int ContactRepair { get; set; }
        public int TaskInprogressCount { get; set; }
        public int TaskRepairCount { get; set; }
    }

    public class WorkFlowTaskCounts
    {
        public int FinanceCreationCount { get; set; }
        public int LeadCreationCount { get; set; }
        public int ContactsCount { get; set; }
        public int CAMTAB { get; set; }

    }

    public class LeadTaskTodoModel
    {      
        public int TaskDataId { get; set; }
        public DateTime TaskInitiatedOn { get; set; }
        /// <summary>
        /// InitiatedOn drops the time of TaskInitiatedOn and renders the day as dd-MM-yyyy.
        /// </summary>
        public string InitiatedOn { get { return TaskInitiatedOn.Date.ToString("dd-MM-yyyy"); } }
        public int UserRoleId { get; set; }
        public int TaskId { get; set; }
        public int TaskTypeId { get; set; }
        public int WorkflowDataId { get; set; }
        public int WorkflowId { get; set; }
        public int WorkflowTypeId { get; set; }
        public DateTime CreatedOn { get; set; }
        public string WorkflowDesc { get; set; }
        public string TaskDesc { get; set; }
        public string CustomerName { get; set; }
        public string Branch { get; set; }
        public int WorkflowStaus { get; set; }
        public string LoanType { get; set; }
        /// <summary>
        /// str is private here, unlike in LeadsModel and LstLeadWFHistory, so the "# " prefix
        /// cannot be changed from outside the class.
        /// </summary>
        string str = "# ";

        public string strWorkflowDataId
        {
            get
            {
                // The label is rebuilt from the current WorkflowDataId on every read, so a
                // WorkflowDataId of 42 yields "# 42".
                return str + WorkflowDataId.ToString();
            }
        }
        public int EntityId { get; set; }
        public List<TaskDocuments> lstTaskDocuments { get; set; }
        public CRD.WorkflowDataEntityTypes EntityType { get; set; }
        public string lblName { get; set; }
        public int CustomerId { get; set; }
    }

    public class ApprovalTaskModel
    {
        public int TaskDataId { get; set; }

        public int TaskId { get; set; }
        public int WorkflowDataId { get; set; }
        public FIModels.QuestionSet QuestionSetModel { get; set; }

        public int ApprovalTypeId { get; set; }
        /// <summary>
        /// Comments is typed object, so any value can be attached to the approval without
        /// conversion.
        /// </summary>
        public object Comments { get; set; }
        public FIModels.QuestionSetAnswer QuestionSetAnswer { get; set; }
        public int QuestionSetTaskNumber { get; set; }
        public List<TaskDocuments> lstTaskDocuments { get; set; }

    }
    public class PendingTasksCount
    {
        public int WorkflowTypeId { get; set; }
        public string WorkflowDesc { get; set; }
        public int Count { get; set; }
        public int WorkflowDataEntityType { get; set; }
    }


    public class TaskDocuments
    {
        public CRD.UploadDocumentTypes DocumentType { get; set; }
        public IsDocumentMandatory IsDocumentMandatory { get; set; }
        public string txtFileName { get; set; }
        public string UploadFile { get; set; }
        public byte[] ms { get; set; }
        public int MemberId { get; set; }
        /// <summary>
        /// MemberId and TaskId are plain ints, so an unset value is zero rather than null as it is
        /// in PDDTaskDocuments.TaskId.
        /// </summary>
        public int TaskId { get; set; }
        public List<string> lstUploadFile { get; set; }
        public List<TempUploadDTO> lstTempUploadDTO { get; set; }
    }

    public class TempUploadDTO
    {
        /// <summary>
        /// TempGuid identifies one temporary upload; Base64Data holds the file body as base64 text,
        /// and FileName and ContentType describe it.
        /// </summary>
        public Guid TempGuid { get; set; }
        public string Base64Data { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
    }
}
