/*
 * Holds one note tied to an entity by EntityId and EntityTypeId, with follow-up details, and
 * derives display text for the note type and follow-up date from the stored values.
 */
using CRMApp.UtilityComponents;
using System;

namespace CRMApp.Models.CRM
{
    public class LeadNotes
    {
        public int LeadNoteId { get; set; }
        public int EntityId { get; set; }
        public int EntityTypeId { get; set; }
        public int NoteTypeId { get; set; }
        public string NoteType { get { return ((LeadNoteType)NoteTypeId).GetEnumDescription(); } set { } }
        public string NoteInfo { get; set; }
        public string CreatedOn { get; set; }
        public int CreatedBy { get; set; }
        public string FollowUpOn { get; set; }
        /// <summary>
        /// Parses FollowUpOn and reformats it as day-month-year; a null or unparseable FollowUpOn
        /// makes DateTime.Parse throw on read.
        /// </summary>
        public string FollowupDate { get { return DateTime.Parse(FollowUpOn).ToString("dd-MM-yyyy"); } set { } }
        public int? FollowUpBy { get; set; }
        public string UserName { get; set; }
        public Location location { get; set; }
    }
}
