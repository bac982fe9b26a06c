/*
 * Serves generated SAML metadata as an XML download. The generator maps the export ticket to a
 * file path for the current user, and that path is wrapped with the local filename and an
 * application/xml content type.
 */
using System;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource.Support;
using Repository.Core.Security.UserManagement;

namespace Repository.Core.Resource
{
    public class SamlMetadataDownloadResource : ISamlMetadataDownloadResource
    {
        private readonly IUserContext _userContext;
        private readonly ISamlMetadataGenerator _samlMetadataGenerator;

        public SamlMetadataDownloadResource(IUserContext userContext, ISamlMetadataGenerator samlMetadataGenerator)
        {
            _userContext = userContext;
            _samlMetadataGenerator = samlMetadataGenerator;
        }

        public FileDownloadInfo DownloadFile(Guid exportTicketId, string localFilename)
        {
            var path = _samlMetadataGenerator.GetFilePath(exportTicketId, _userContext);
            return new FileDownloadInfo(path, localFilename, "application/xml");
        }
    }
}
