/*
 * Exports the security rule audit as CSV files and forwards other audit requests to the rule
 * engine and the audit support helpers. The export writes a users file and a rules file. It then
 * writes one file per model repository, with a row per object, and a link file with one row per
 * rule result for each active user against each object. All files of one instance go into a
 * temporary subfolder named by a GUID that is made once in the constructor. The other public
 * methods check their parameters and then delegate, passing the same rule engine and the
 * "Security" category or the User type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Reflection;
using Garvovex.Sense.Common;
using Garvovex.Sense.Common.Logging;
using Garvovex.Sense.IO;
using Repository.Core.Exceptions;
using Repository.Core.Resource;
using Repository.Core.Resource.Support;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using Garvovex.RulesEngine.DataContracts;
using Garvovex.RulesEngine.Interfaces;
using Environment = Repository.Core.Security.Environment;

namespace Repository.Core.Resource
{
	internal class SecurityRuleAuditResource : ISecurityRuleAuditResource
	{
		private readonly ITypeResolver _typeResolver;
		private readonly IRepositoryFactoryFacade _repositoryFactory;
		private readonly ISecurityRuleEngine _securityRuleEngine;
		private readonly IUserContext _userContext;
		private readonly IFileSystem _fileSystem;
		private readonly ISystemInformation _systemInformation;
		private readonly IAuditAccessResourceSupport _auditAccessResourceSupport;
        private readonly IAuditAccessResourceMatrixSupport _auditAccessResourceMatrixSupport;
		private readonly Func<ICachingResourceObjectFetcher> _cachingResourceObjectFetcherProvider;
		private readonly INodeConfig _nodeConfig;
		/// <summary>
		/// Made once per instance, so every file this instance writes, across any number of export
		/// calls, lands in the same folder and replaces earlier files of the same name.
		/// </summary>
		private Guid _requestGuid;

		public SecurityRuleAuditResource(ITypeResolver typeResolver, IRepositoryFactoryFacade repositoryFactory, ISecurityRuleEngine securityRuleEngine, IUserContext userContext, IFileSystem fileSystem, ISystemInformation systemInformation, 
			IAuditAccessResourceSupport auditAccessResourceSupport, IAuditAccessResourceMatrixSupport auditAccessResourceMatrixSupport, Func<ICachingResourceObjectFetcher> cachingResourceObjectFetcherProvider, INodeConfig nodeConfig)
		{
			_typeResolver = typeResolver;
			_repositoryFactory = repositoryFactory;
			_securityRuleEngine = securityRuleEngine;
			_userContext = userContext;
			_fileSystem = fileSystem;
			_systemInformation = systemInformation;
			_auditAccessResourceSupport = auditAccessResourceSupport;
		    _auditAccessResourceMatrixSupport = auditAccessResourceMatrixSupport;

			_cachingResourceObjectFetcherProvider = cachingResourceObjectFetcherProvider;
			_nodeConfig = nodeConfig;

			_requestGuid = Guid.NewGuid();
		}

		[RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = Garvovex.Sense.Common.Logging.SecurityClass.RuleAudit, Service = GarvovexService.QRS, UseCase = UseCase.AuditResource)]
		public List<string> AuditExport()
		{
			// The export is a lazy iterator, so ToList is what drives it to the end and makes
			// every file get written before the list of paths is returned.
			return this.CreateAuditExport().ToList();
		}

		private IEnumerable<string> CreateAuditExport()
		{
			StringBuilder usersCsv = new StringBuilder();
			var userRepo = _repositoryFactory.GetModelRepository<User>();
			// Inactive users are left out here, and this same array also drives the per-object
			// access checks below.
			User[] users = userRepo.GetAll().Where(x => !x.Inactive).ToArray();

			// Each distinct attribute type becomes one extra column. For types Group and Email the
			// header ends ";Attribute_Group;Attribute_Email".
			var attributeTypes = users.SelectMany(u => u.Attributes.Select(x => x.AttributeType)).Distinct().ToArray();

			usersCsv.AppendLine("UserDbId;UserId;UserDirectory;UserName" + attributeTypes.Select(x => ";Attribute_" + x).Aggregate("", (acc, x) => acc + x));
			foreach (User user in users)
			{
				usersCsv.AppendLine(user.ID + ";" + user.UserId + ";" + user.UserDirectory + ";" + user.Name + attributeTypes.Aggregate("",
					(acc, att) =>
					{
						var attr = user.Attributes.Where(x => x.AttributeType == att);
						// All values of one type are joined inside one quoted field. Two Group
						// values a and b with no Email give ;"a,b";"" for that user.
						return acc + ";\"" + string.Join(",", attr.Select(x => x.AttributeValue)) + "\"";
					}));
			}

			yield return WriteFile("users.csv", usersCsv.ToString());

			StringBuilder rulesCsv = new StringBuilder();
			rulesCsv.AppendLine("RuleID;Rule;Actions;RuleName;ResourceFilter");
			foreach (SystemRule r in _repositoryFactory.GetModelRepository<SystemRule>().GetAll())
			{
				rulesCsv.AppendLine(r.ID + ";\"" + r.Rule + "\";" + r.Actions + ";\"" + r.Name + "\";\"" + r.ResourceFilter + "\"");
			}

			yield return WriteFile("rules.csv", rulesCsv.ToString());

			StringBuilder linkCsv = new StringBuilder();
			linkCsv.AppendLine("ResourceID;RuleID;UserDbId;Allowed;EvaluationState");

			ConcurrentBag<string> outputFiles = new ConcurrentBag<string>();

			object lockObj = new object();

			Environment environment = new Environment(null);
			var modelRepositories = _repositoryFactory.GetAllModelRepositories().ToList();
			// Each repository gets its own buffer and file, and the header is built from its first
			// object.
			foreach (var m in modelRepositories)
			{
				bool first = false;
				StringBuilder csv = new StringBuilder();

				List<IRepositoryObject> rootObjects;
				try
				{
					rootObjects = m.GetAllBase();
				}
				catch
				{
					// A repository whose objects cannot be loaded is skipped, and no file is
					// written for it.
					continue;
				}

				PropertyInfo[] properties = null, linkingProperties = null;

				string file = default(string);

				foreach (var rootObject in rootObjects)
				{
					// The header and the column lists come from the runtime type of the first
					// object only. Later objects are read with those same PropertyInfo arrays.
					if (!first)
					{
						var fullTypeName = _typeResolver.GetType(rootObject.GetType()).LookupResourceFullName();

						// Only these exact property types become columns. Types such as bool,
						// nullable values and collections are not exported.
						var acceptableTypes = new[] { typeof(string), typeof(int), typeof(Guid), typeof(DateTime), typeof(float), typeof(short) };
						properties = rootObject.GetType().GetProperties().Where(f => acceptableTypes.Contains(f.PropertyType)).ToArray();
						// Append and the AppendLine below put the value columns and the linking
						// columns on one header line, for example ResourceID;T.Name;U.ID.
						csv.Append("ResourceID" + properties.Select(f => ";" + fullTypeName + "." + f.Name).Aggregate("", (a, x) => a + x));
						// Properties that hold another repository object are written as that
						// object's ID, so the CSVs can be joined on ID.
						linkingProperties = rootObject.GetType().GetProperties().Where(f => typeof(IRepositoryObject).IsAssignableFrom(f.PropertyType)).ToArray();
						csv.AppendLine(linkingProperties.Select(f => f.PropertyType.LookupResourceFullName() + ".ID").Aggregate("", (a, f) => a + ";" + f));
						file = fullTypeName + ".csv";

						first = true;
					}

					csv.Append(rootObject.ID + properties.Aggregate("", (a, p) => a + ";\"" + p.GetValue(rootObject, null) + "\""));
					csv.AppendLine(linkingProperties.Aggregate("", (a, p) =>
					{
						var value = (IRepositoryObject)p.GetValue(rootObject, null);
						// A null reference still writes its separator, so every row keeps the same
						// column count as the header.
						return value == null ? a + ";" : a + ";" + value.ID.ToString();
					}));

					foreach (var u in users)
					{
						// Each active user is checked against this object. Every rule result
						// returned becomes its own row in link.csv.
						IEnumerable<RulesEngineEvaluationResult> results = _securityRuleEngine.AuditAccess(u, environment, rootObject);

						lock (lockObj)
						{
							foreach (RulesEngineEvaluationResult result in results)
							{
								linkCsv.AppendLine(rootObject.ID + ";" + result.RuleContainer.SourceRule.ID + ";" + u.ID + ";" + result.Allowed + ";" + result.RulesEngineEvaluationState);
							}
						}
					}
				}

				// An empty repository leaves the buffer empty, so no file is written for that
				// type.
				if (csv.Length > 0)
				{
					// Written once, after the last object of this type is in the buffer.
					file = WriteFile(file, csv.ToString());
					outputFiles.Add(file);
				}
			}

			// The per-type paths come out of the bag in no fixed order. They are only yielded
			// after every repository has been processed.
			foreach (string outputFile in outputFiles)
			{
				yield return outputFile;
			}

			// The link file comes last, because it collects rows from every repository's loop.
			yield return WriteFile("link.csv", linkCsv.ToString());
		}

		private string WriteFile(string fileName, string contents)
		{
			// The folder is made on first use. Later calls for the same instance reuse it.
			string requestFolder = Path.Combine(_systemInformation.GetTemporaryFolder(), _requestGuid.ToString());
			if (!_fileSystem.DirectoryExists(requestFolder))
			{
				_fileSystem.CreateDirectory(requestFolder);
			}

			fileName = Path.Combine(requestFolder, fileName);

			// FileMode.Create replaces any file of the same name that an earlier export by this
			// instance wrote.
			using (System.IO.Stream writer = _fileSystem.OpenWrite(fileName, 4096, FileMode.Create))
			{
				using (StreamWriter sw = new StreamWriter(writer))
				{
					sw.Write(contents);
					sw.Flush();
				}
			}

			// The full path is returned, and the export yields it to the caller.
			return fileName;
		}

		[RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = Garvovex.Sense.Common.Logging.SecurityClass.RuleAudit, Service = GarvovexService.QRS, UseCase = UseCase.AuditResource)]
		public Audit AuditRules(AuditParameters auditParameters)
		{
			// A filter of exactly 1024 characters is still accepted; anything longer is rejected
			// before the support call.
			if (auditParameters.ResourceFilter.Length > 1024)
			{
				throw new ValidationException("Error: Maximum length of resource filter exceeded");
			}

			// The success note is only recorded when the user context carries an info dictionary.
			if (_userContext.AdditionalInfo != null)
			{
				_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"Audit of rules with parameters, resource type '{auditParameters.ResourceType}', category '{"Security"}'";
			}
			return _auditAccessResourceSupport.AuditRules(_securityRuleEngine, "Security", auditParameters);
		}

		public AuditPreview PreviewAuditRules(AuditPreviewParameters previewParameters)
		{
            // This uses the same length limit as AuditRules, but no success note is set here.
            if (previewParameters.ResourceFilter.Length > 1024)
            {
                throw new ValidationException("Error: Maximum length of resource filter exceeded");
            }

			return _auditAccessResourceSupport.PreviewAuditRules(_securityRuleEngine, "Security", previewParameters);
		}

		public List<IGeneratedRepositoryObject> GetAccessibleObjects(AccessibleObjectParameters parameters)
		{
            // The checks run in this order: resource type, then action, then user ID inside
            // GetUser.
            if (String.IsNullOrEmpty(parameters.ResourceType))
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleauditresource_resource_type_not_specified);
            }

            if (parameters.Action == SecurityActions.None)
            {
                throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleauditresource_no_action_specified);
            }

            User user = GetUser(parameters.UserID);

            if (user == null)
            {
                // An unknown user ID yields an empty list rather than an error. An empty GUID
                // throws in GetUser instead.
                return new List<IGeneratedRepositoryObject>();
            }

            // A caching fetcher is only created when the node setting enables caching. Otherwise
            // null goes to the engine.
            ICachingResourceObjectFetcher cachingResourceObjectFetcher = _nodeConfig.RulesEngineObjectCaching.Value ? _cachingResourceObjectFetcherProvider() : null;

            return _securityRuleEngine.GetAccessibleObjects(user, ModelRegistry.GetModelInterfaceType(parameters.ResourceType), parameters.Action, cachingResourceObjectFetcher).Cast<IGeneratedRepositoryObject>().ToList();
		}


 		[RESTMethodLogging(AuditSecurityLog = true, SecurityClassType = Garvovex.Sense.Common.Logging.SecurityClass.RuleAudit, Service = GarvovexService.QRS, UseCase = UseCase.AuditResource)]
        public AuditMatrix AuditMatrix(AuditMatrixParameters auditParameters)
        {
            // The matrix is audited with User as the subject type.
            return _auditAccessResourceMatrixSupport.AuditMatrix(_securityRuleEngine, auditParameters, typeof(User));
        }

		/// <summary>
		/// An empty GUID is rejected with a validation error. For any other GUID, the user is
		/// looked up and null is returned when none is found.
		/// </summary>
		private User GetUser(Guid guid)
		{
			if (guid == Guid.Empty)
			{
				throw new ValidationFailedException(() => QRS.repository_core_resource_securityruleauditresource_no_user_specified);
			}


			IModelRepository<User> userRepo = _repositoryFactory.GetModelRepository<User>();
			return userRepo.GetOrDefault(guid);
		}
	}
}
