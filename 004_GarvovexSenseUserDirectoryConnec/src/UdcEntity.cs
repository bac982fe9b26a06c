using System.Collections.Generic;

namespace Garvovex.Sense.UserDirectoryConnector
{
    public class UdcEntity
    {
        private string _account;
        private string _externalId;
        private bool _isUser = true; // Consider it a user always - unless it has IsUser explicitly set to false

        // Unique id for the directory Group - used for e.g. tudaydating group names
        public string Account
        {
            get { return _account; }
            // Trimmed and lower-cased with invariant rules, e.g. " JDoe " becomes "jdoe" and "   "
            // becomes "". Null and "" are stored as given.
            set { _account = string.IsNullOrEmpty(value) ? value : value.Trim().ToLowerInvariant(); }
        }

        public string FullName { get; set; } // Full name of the group

        // User directory of the entity when it differs from the connector's own; null means the connector's
        public string UserDirectory { get; set; }


        // UDC implementation will decide excactly what to include as User Directory Attributes
        // Will be used when filtering tasks for specific users, e.g.
        //   Task Member contains <attribute: email, value: '<address>'>
        //       => will be turned into something like, if format is: '%attributeValue%'
        //   Task Member contains <attribute: email, value: *>
        //       => will be turned into something like '"%attributeType%"' IN ('"1:Email,2:OU"')
        // attributeType string will be turned into predefined / numbered types that are not customer specific
        //   - mail => 1
        //   - other => 2
        public HashSet<UdcAttribute> Attributes { get; set; }


        // Switches between the user and group sections in the Management Console
        public bool IsUser
        {
            get { return _isUser; }
            set { _isUser = value; }
        }

        // DN of the entry or other unique identifier e.g. Guid etc
        public string ExternalId
        {
            // Falls back to the normalized Account while unset. Assigning null brings the fallback
            // back.
            get { return _externalId ?? Account; }
            set { _externalId = value; }
        }
    }
}
