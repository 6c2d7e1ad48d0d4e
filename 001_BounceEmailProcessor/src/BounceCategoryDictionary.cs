using System.Collections.Generic;

namespace BounceEmailProcessor
{
    /// <summary>
    /// Dictionary of <see cref="BounceCategory"/> items keyed by category code
    /// </summary>
    public class BounceCategoryDictionary : Dictionary<int, BounceCategory>
    { }
}
