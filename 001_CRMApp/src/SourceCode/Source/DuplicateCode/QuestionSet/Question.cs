using Prism.Mvvm;

namespace CRMApp.Models.FI
{
    public enum QuestionDataType
    {
        Input=1,
        Checkbox=2,
        DropDown=3,
        Textbox=4,
        RadioButton=5,
        Text=Input, ONOrOFF=Checkbox, TextArea=Textbox, YesOrNo=RadioButton, Date=6
    }
    public enum QuestionStatus
    {
        Active=1,
        Inactive=3
    }
    public class Question:BindableBase
    {
        private string _answer;
        public int QuestionId { get; set; }
        public QuestionDataType QuestionDataTypeId { get; set; }
        public string QuestionText { get; set; }
        public QuestionStatus StatusId { get; set; } 
        public int QuestionSetsId { get; set; }
        public int OrderId { get; set; }
        public string Remarks { get; set; }
        public string Tag { get; set; }
        public int Weightage { get; set; }
        public string DropDownAnswers { get; set; }
        public string QuestionCode { get; set; }
        public QuestionSet objQuestionSet { get; set; }
        public string Deviatable { get; set; }
        public string UserAnswer
        {
            get
            {
                return _answer;
            }
            set
            {
                SetProperty(ref _answer, value);
            }
        }
        public string DataTypeName { get; set; }
        public string Enable { get; set; }
        public string ErrorMessage { get; set; }
        public string SectionName { get; set; }

        /// <summary>
        /// For same question can be required for different purposes, based on user selection (e.g., the Mobile No should be 10 digits in India
        /// where as 15 digits in America.
        /// </summary>
        public string RegExpression { get; set; }

        /// <summary>
        /// Invalid Expression Error Message to be shown in case validation fails
        /// </summary>
        public string RegExErrorMsg { get; set; }
        public int Mandatory { get; set; }
    }
}
