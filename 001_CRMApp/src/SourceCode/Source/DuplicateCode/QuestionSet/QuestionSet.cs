/*
 * Defines question sets, their types and status, and the answers recorded against them. A
 * QuestionSet owns its Questions and may carry answers either as a list or as a single
 * QuestionSetAnswer. A QuestionSetAnswer ties a set to an entity through EntityId and
 * EntityTypeId, and it stores answers both as AnswerJSON text and as a QuestionAnswer list.
 */
using CRMApp.UtilityComponents;
using System.Collections.Generic;

namespace CRMApp.Models.FI
{
    public enum QuestionSetType
    {
        FI = 1,
        KYC = 2,
        Process_Checklist = 3,
        Interview=4,
        Customer_Feedback = 5,
        Credit_Assessment=6,
        Credit_Approval = 7
    }

    /// <summary>
    /// No member has the value 2, so a stored 2 casts without error but matches neither name.
    /// </summary>
    public enum QuestionSetsStatus
    {
        Active = 1,
        Inactive = 3
    }
    public class QuestionSet
    {
        public int QuestionSetsId { get; set; }
        public string QuestionSetName { get; set; }
        public QuestionSetType QuestionSetTypeId { get; set; }
        public int OrganizationId { get; set; }
        public QuestionSetsStatus StatusId { get; set; }
        public object QuestionSetData { get; set; }
        public List<Question> Questions { get; set; }
        public List<QuestionSetAnswer> QuestionSetAnswers { get; set; }
        public QuestionSetAnswer QuestionSetAnswer { get; set; }
        public bool IsCAMDeviatable { get; set; }
    }

    public class QuestionAnswer
    {
        public int QuestionId { get; set; }
        public string Answer { get; set; }
        public string AnswerRemarks { get; set; }
        public string AnswerRemarks2 { get; set; }
        public string QuestionCode { get; set; }
        public string Question { get; set; }
    }

    public class QuestionSetAnswer
    {
        public int QuestionSetAnswerId { get; set; }
        public int EntityId { get; set; }
        public int QuestionSetsId { get; set; }
        public EvtatoEntities EntityTypeId { get; set; }
        public int OrganizationId { get; set; }
        /// <summary>
        /// Kept separately from QuestionAnswers, and nothing here keeps the two representations in
        /// step.
        /// </summary>
        public string AnswerJSON { get; set; }
        public List<QuestionAnswer> QuestionAnswers { get; set; }
    }
}
