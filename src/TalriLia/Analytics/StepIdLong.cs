/*
 * Maps a number to a milestone event id: only values listed in possibleValues produce an id, made
 * by putting the value into the template's {0}.
 */
namespace TalriLia.Analytics
{
    public class StepIdLong
    {
        private readonly string category;
        private readonly string idTemplate;
        private readonly long[] possibleValues;

        public StepIdLong(string category, string id, long[] possibleValues)
        {
            this.category = category;
            this.idTemplate = id;
            this.possibleValues = possibleValues;
        }

        /// <summary>
        /// Sends only when Get finds a listed value, and returns whether an event went to the
        /// manager.
        /// </summary>
        public bool TrySend(Manager manager, long value)
        {
            var eventId = Get(value);
            if (!string.IsNullOrEmpty(eventId))
            {
                manager.SendEvent(category, eventId);
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Linear search: template "fm_played_{0}_hours" with 10 listed gives "fm_played_10_hours"
        /// for 10, while an unlisted 7 gives null.
        /// </summary>
        public string Get(long value)
        {
            foreach (var possibleValue in possibleValues)
            {
                if (possibleValue == value)
                {
                    return string.Format(idTemplate, possibleValue);
                }
            }

            return null;
        }
    }
}
