/*
 * Contract for a static content reference: where its data lives (a data location and a blob Guid),
 * its size and file name, its data kind, logical and external paths, cache policy and serve
 * options.
 */
using System;
using Garvovex.RulesEngine.Interfaces;
using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{
	[BaseInterface]
	public interface IStaticContentReferenceBase : IBaseObject, IRepositoryObject, ISchemaPathObject, IModelObject, IPersistableObject, IResourceObject
	{
		string DataLocation { get; set; }
		Guid BlobId { get; set; }
		long Size { get; set; }
		string FileName { get; set; }
		StaticContentDataTypeEnum StaticContentDataType { get; set; }
		string LogicalPath { get; set; }
		string ExternalPath { get; set; }
		CachePolicyEnum CachePolicy { get; set; }
		long ServeOptions { get; set; }
	}
}
