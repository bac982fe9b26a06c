using System;

namespace Repository.Core.Exceptions
{
    /// <summary>
    /// Where and why a rule text failed to parse: the text found, what was expected instead, and
    /// the position. Carried by BacktrackErrorException as its payload.
    /// </summary>
    [Serializable]
    public class BacktrackError
    {
        public string Error { get; set; }

        public string Found { get; set; }

        public string[] Expected { get; set; }

        public int LineNumber { get; set; }

        public int RowNumber { get; set; }
    }
}
