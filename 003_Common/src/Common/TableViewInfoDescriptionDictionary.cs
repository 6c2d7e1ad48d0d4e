/*
 * String-to-string dictionary with a static field, initially null, for one shared instance.
 */
using System.Collections.Generic;

namespace Common
{
    public class TableViewInfoDescriptionDictionary : Dictionary<string, string>
    {
        public static TableViewInfoDescriptionDictionary tableViewInfoDescriptionDictionary;
    }
}
