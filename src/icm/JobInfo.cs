/*
 * Holds job details as four strings set by callers, plus two static product strings. The
 * constructor leaves every field null, and nothing is checked on set.
 */
namespace icm
{
    public sealed class JobInfo
    {
        /// <summary>
        /// ProductName and ProductDesctiption differ only in the letter case of one word.
        /// </summary>
        static public string ProductName
        {
            get
            {
                return "SelvaTro ICM handler";
            }
        }

        static public string ProductDesctiption
        {
            get
            {
                return "SelvaTro ICM Handler";
            }
        }

        /// <summary>
        /// Stored as text exactly as given, with no parsing.
        /// </summary>
        public string FileVersion
        {
            get
            {
                return version_;
            }

            set
            {
                version_ = value;
            }
        }
        public string JobName
        {
            get
            {
                return name_;
            }

            set
            {
                name_ = value;
            }
        }

        public string JobDescription
        {
            get
            {
                return comment_;
            }

            set
            {
                comment_ = value;
            }
        }

        public string SurveyorName
        {
            get
            {
                return surveyor_;
            }

            set
            {
                surveyor_ = value;
            }
        }

        /// <summary>
        /// The explicit nulls match the defaults the fields would have anyway.
        /// </summary>
        public JobInfo()
        {
            version_  = null;
            name_     = null;
            comment_  = null;
            surveyor_ = null;
        }

        private string version_;
        private string name_;
        private string comment_;
        private string surveyor_;
    }
}
