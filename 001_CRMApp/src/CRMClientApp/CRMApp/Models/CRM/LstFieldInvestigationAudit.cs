/*
 * Records one field investigation of an entity: the numeric result, date, investigating authority,
 * remarks, location and the user who carried it out.
 */
using CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LstFieldInvestigationAudit
    {
        public int FIAuditId { get; set; }
        public int EntityId { get; set; }
        public int EntityType { get; set; }
        public int FIResult { get; set; }
        /// <summary>
        /// There is no zero test, so every FIResult value, including 0, is cast to enumFIResult and
        /// passed to GetEnumDescription.
        /// </summary>
        public string FIRes 
        {
            get
            {
                return ((UtilityComponents.enumFIResult)FIResult).GetEnumDescription();
            }
        }
        public DateTime FIDate { get; set; }
        public int CreatedBy { get; set; }
        public ObjUserProfile objUserProfile { get; set; }
        public string FIAuthority { get; set; }
        public object FIRemarks { get; set; }
        public object LocationInfo { get; set; }
        public int? QuestionSetAnswerId { get; set; }
        public int? TaskDataId { get; set; }
        public object txtFIDocumentName { get; set; }
        public bool IsFromLeadContact { get; set; }
    }
}
