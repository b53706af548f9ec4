/*
 * Extends AssistUseBase with per-task fields: an ID, config index, date, name, extra info, status
 * and a completion count.
 */
using Common.Interface;

namespace Common.Interface.Default
{
    public class AssistUseTask : AssistUseBase
    {
        public string pkID
        {
            get;set;
        }

        public string ConfigIndex
        {
            get;set;
        }

        /// <summary>
        /// A string, not a DateTime, so no date format is enforced here.
        /// </summary>
        public string TaskDate
        {
            get;set;
        }

        public string TaskName
        {
            get;set;
        }

        public string TaskOtherInfo
        {
            get;set;
        }

        /// <summary>
        /// Starts at 0; the class never increments it itself.
        /// </summary>
        public int CompleteCount
        {
            get;set;
        }

        public string Status
        {
            get;set;
        }

    }
}
