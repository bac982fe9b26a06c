/*
 * Serves user directory connector operations over REST: reading the default settings that each
 * connector type defines, refreshing the set of connector types, syncing directories, and deleting
 * a directory together with its users. The read, refresh, sync and delete operations first check
 * that a user handler was injected. Only the read and refresh calls then check access to the
 * UserDirectory model through the security rule engine. GetDefaultSettingsPerUdc takes one map of
 * connector types from the handler and projects it four ways into a single response dictionary.
 * Refresh reloads the types in the handler and then returns that same response.
 */
using Garvovex.Sense.Common.Communication.Server;
using Garvovex.Sense.Common.Localization;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Logging;
using Repository.Core.Resource.Support;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Users;
using Repository.Domain.Model;
using Repository.Domain.Repository;
using Repository.Domain.Repository.Common;
using Garvovex.Sense.Common.Exceptions;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.Logging;
using Garvovex.Sense.UserDirectoryConnector;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Repository.Core.Repository;

namespace Repository.Core.Resource
{
	internal class UserDirectoryResource : IUserDirectoryResource
	{
		/// <summary>
		/// May be null; EnsureUserSynchronizationEngineAvailable treats null as a missing
		/// synchronization engine and rejects the call as a bad request.
		/// </summary>
		private readonly IUserHandler _udHandler;
		private readonly IUserContext _userContext;
		private readonly IUserDirectoryRepository _userDirectoryRepository;
		private readonly ISecurityRuleEngine _securityRuleEngine;
		private readonly IQSLog _log;

		/// <summary>
		/// These three strings are the only values written into each setting's _type by
		/// ReformatDefaultSettingsPerUdc.
		/// </summary>
		private const string TEXT = "Text";
		private const string INT = "Int";
		private const string BOOL = "Bool";

		public UserDirectoryResource(IUserHandler udHandler, IUserContext userContext, IUserDirectoryRepository userDirectoryRepository
			, ISecurityRuleEngine securityRuleEngine, IQSLogManager logManager)
		{
			_udHandler = udHandler;
			_userContext = userContext;
			_userDirectoryRepository = userDirectoryRepository;
			_securityRuleEngine = securityRuleEngine;
			_log = logManager.GetLogger(Facility.Repository, GetType());
		}

		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
		public Dictionary<string, object> GetDefaultSettingsPerUdc()
		{
			// The availability check runs before the access check, so a missing handler is
			// reported as a bad request even to callers who lack access.
			EnsureUserSynchronizationEngineAvailable();
			EvaluateAccess();

			// Each key is a connector type name, and each value is a tuple: Item2 holds that
			// type's settings and Item3 holds the connector.
			var defaultSettingsPerUdc = _udHandler.GetDataPerUdcType();

			// Keeps only the settings lists, which both the localization step and the
			// stored-settings conversion read.
			var oldDefaultSettingsPerUdc = defaultSettingsPerUdc.ToDictionary(kv => kv.Key, kv => kv.Value.Item2);

			var localizedSettings = GetLocalizedSettings(oldDefaultSettingsPerUdc);
			// Reads the original settings lists, not the reformatted ones built below.
			var defaultDbSettings = TransformUdcToDb(oldDefaultSettingsPerUdc, _udHandler);

			var reformattedDefaultSettingsPerUdc = ReformatDefaultSettingsPerUdc(defaultSettingsPerUdc);
			// Takes each type's display name from its connector instance (Item3).
			var udcTypesLocalizedNames = defaultSettingsPerUdc.ToDictionary(kv => kv.Key, kv => kv.Value.Item3.UserDirectoryTypeLocalizedName);

			// Callers read the four parts of the response by these keys.
			return new Dictionary<string, object>
			{
				{"qos", reformattedDefaultSettingsPerUdc},
				{"localized", localizedSettings},
				{"defaultSettings", defaultDbSettings},
				{"localizedTypes", udcTypesLocalizedNames}
			};
		}

		/// <summary>
		/// Keys come from a dictionary and so are unique, which means Add cannot throw on a
		/// duplicate type here.
		/// </summary>
		private static IDictionary<string, IList<UserDirectorySettings>> TransformUdcToDb(IDictionary<string, IList<UdcSetting>> defaultSettingsPerUdc, IUserHandler udHandler)
		{
			var outList = new Dictionary<string, IList<UserDirectorySettings>>();
			foreach (var kv in defaultSettingsPerUdc)
			{
				outList.Add(kv.Key, udHandler.ConvertSettingsFromExternal(kv.Value));
			}

			return outList;
		}

		private IDictionary<string, IDictionary<string, UserDirectorySettingLocalized>> GetLocalizedSettings(IDictionary<string, IList<UdcSetting>> defaultSettingsPerUdc)
		{
			IHttpListenerRequestWrapper httpRequest = _userContext.HttpRequest;
			// Falls back to the invariant culture when there is no HTTP request or when no culture
			// can be resolved from it.
			var cultureInfo = httpRequest != null ? LocalizationHelper.GetCultureInfo(httpRequest) : null;
			if (cultureInfo == null)
			{
				cultureInfo = CultureInfo.InvariantCulture;
			}
			var cultureToUse = cultureInfo;

			IDictionary<string, IDictionary<string, UserDirectorySettingLocalized>> localizedSettings = new Dictionary<string, IDictionary<string, UserDirectorySettingLocalized>>();

			foreach (var udType in defaultSettingsPerUdc.Keys)
			{
				var settings = defaultSettingsPerUdc[udType];
				IDictionary<string, UserDirectorySettingLocalized> localizedSetting = new Dictionary<string, UserDirectorySettingLocalized>();
				// The inner dictionary is attached before it is filled; entries added later still
				// appear because it is the same instance.
				localizedSettings.Add(udType, localizedSetting);

				foreach (UdcSetting setting in settings)
				{
					// Add throws if two settings of one connector type share an IdName.
					localizedSetting.Add(setting.IdName, new UserDirectorySettingLocalized
					{
						_localizedName = setting.GetLocalizedName(cultureToUse),
						_localizedCategory = setting.GetLocalizedCategory(cultureToUse)
					});
				}
			}

			return localizedSettings;
		}

		/// <summary>
		/// Should retrieve this (and then put this in the format that the rest of the old system wants):
		/// {
		///	"qos":{
		///		"GenericLDAP":[
		///			{
		///				"localizedName":"Folder",
		///				"localizedCategory":null,
		///				"type":"Text",
		///				"default":"",
		///				"range":{
		///					"min":0,
		///					"max":1024
		///				},
		///				"optional":false,
		///				"description":"",
		///				"secret":false
		///			},
		/// </summary>
		/// <param name="defaultSettingsPerUdc"></param>
		/// <returns></returns>
		public Dictionary<string, Dictionary<string, UserDirectorySettingProperties>> ReformatDefaultSettingsPerUdc(IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> defaultSettingsPerUdc)
		{
			Dictionary<string, Dictionary<string, UserDirectorySettingProperties>> resultSettingsPerUdct = new Dictionary<string, Dictionary<string, UserDirectorySettingProperties>>();
			foreach (var settingsPerUdcType in defaultSettingsPerUdc)
			{
				Dictionary<string, UserDirectorySettingProperties> stringUserDirectorySettingPropertieses = new Dictionary<string, UserDirectorySettingProperties>();
				foreach (var udcSetting in settingsPerUdcType.Value.Item2)
				{
					UserDirectorySettingPropertyRange userDirectorySettingPropertyRange = new UserDirectorySettingPropertyRange();
					// Large string settings use the subclass with _multiline set to 5, and every
					// other setting uses the base properties.
					UserDirectorySettingProperties settingProperties = udcSetting.Type != SettingType.LARGESTRING
						? new UserDirectorySettingProperties()
						: new UserDirectorySettingPropertyLargeString
						{
							_multiline = 5
						};
					// For a setting type that matches no case, _type stays "Text" and the range
					// maximum keeps its initial value.
					string typeString = TEXT;
					switch (udcSetting.Type)
					{
						// For example, a STRING setting becomes type "Text" with range 0..255, and
						// an INT setting becomes "Int" with range 0..int.MaxValue.
						case SettingType.STRING:
							typeString = TEXT;
							userDirectorySettingPropertyRange._max = 255;
							break;
						case SettingType.LARGESTRING:
							typeString = TEXT;
							userDirectorySettingPropertyRange._max = 65000;
							break;
						case SettingType.INT:
							typeString = INT;
							userDirectorySettingPropertyRange._max = int.MaxValue;
							break;
						case SettingType.BOOL:
							typeString = BOOL;
							// Bool settings also receive a maximum of 255.
							userDirectorySettingPropertyRange._max = 255;
							break;
					}
					// The minimum is 0 for every setting type.
					userDirectorySettingPropertyRange._min = 0;
					settingProperties._default = udcSetting.Value;
					settingProperties._type = typeString;
					settingProperties._description = "";
					settingProperties._secret = udcSetting.Secret;
					settingProperties._range = userDirectorySettingPropertyRange;
					settingProperties._optional = udcSetting.IsOptional;

					// Keyed by IdName, so a duplicate IdName within one type throws here as well.
					stringUserDirectorySettingPropertieses.Add(udcSetting.IdName, settingProperties);
				}

				resultSettingsPerUdct.Add(settingsPerUdcType.Key, stringUserDirectorySettingPropertieses);
			}

			return resultSettingsPerUdct;
		}

		[NodeLimitation(DefinitionEnum.Central)]
		[RESTMethodLogging(ManualLogging = true, Service = GarvovexService.Repository)]
		// This REST method is used by GARVORA to refresh the list of UDC types during upload of one or more UDCs
		public Dictionary<string, object> RefreshUserDirectoryConnectorTypes()
		{
			EnsureUserSynchronizationEngineAvailable();
			EvaluateAccess();

			// GetDefaultSettingsPerUdc repeats the availability and access checks, then builds its
			// response from the refreshed types.
			_udHandler.RefreshUserDirectoryConnectorTypes();
			return GetDefaultSettingsPerUdc();
		}

		[NodeLimitation(DefinitionEnum.Central)]
		[RESTMethodLogging(SecurityClassType = SecurityClass.TP, Service = GarvovexService.Repository, UseCase = UseCase.SecurityOperationalSync, AuditSecurityLog = true)]
		public void SyncUsers(params Guid[] userDirectoryIds)
		{
			EnsureUserSynchronizationEngineAvailable();

			// An empty id list, including a call with no arguments to this params method, is
			// rejected as a bad request.
			if (!userDirectoryIds.Any())
			{
				throw BackendException.BadRequest(() => "No user directory ids provided");
			}

			// Ids with no matching directory drop out here, so only the directories that were
			// found are reported and synced.
			IEnumerable<Domain.Model.UserDirectory> userDirectories = _userDirectoryRepository.GetAllByIdList(userDirectoryIds.ToList());

			if (!userDirectories.Any())
			{
				// Doesn't exist user directories, so there is nothing to do.
				return;
			}

			// The ids of the directories that were found are joined with ", " into the success
			// info recorded on the user context.
			var idsStr = string.Join(", ", userDirectories.Select(ud => ud.ID.ToString()).ToArray());
			_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"Synchronization of user directory ids '{idsStr}'. Operation: Sync directory and users".AsInvariant();
			var guids = userDirectories.Select(ud => ud.ID).ToArray();
			// The handler receives the ids that were found, not the ids the caller requested.
			_udHandler.SyncUserDirectories(guids);
		}

		[NodeLimitation(DefinitionEnum.Central)]
		[RESTMethodLogging(SecurityClassType = SecurityClass.TP, Service = GarvovexService.Repository, UseCase = UseCase.SecurityOperationalSync, AuditSecurityLog = true)]
		public void DeleteUserDirectoryAndUsers(Guid userDirectoryId)
		{
			EnsureUserSynchronizationEngineAvailable();

			// Success info is recorded only when the context has an AdditionalInfo map.
			if (_userContext.AdditionalInfo != null)
			{
				_userContext.AdditionalInfo["X-Garvovex-SuccessInfo"] = $"Synchronization of user directory id '{userDirectoryId}'. Operation: Delete user directory and users".AsInvariant();
			}
			// The whole user context goes to the handler along with the directory id.
			_udHandler.DeleteUserDirectoryAndUsers(_userContext, userDirectoryId);
		}

		#region Helpers

		private void EvaluateAccess()
		{
			// Access is evaluated against the UserDirectory model type for the current user
			// context.
			if (!_securityRuleEngine.EvaluateAccess<Domain.Model.UserDirectory>(_userContext))
			{
				// The forbidden message is logged with the user context before the same localized
				// message is thrown as a SecurityException.
				_log.Error(new QrsLogData(_userContext), Localization.QRS.repository_core_repository_common_modelrepository_forbidden);

				throw new SecurityException(() => Localization.QRS.repository_core_repository_common_modelrepository_forbidden);
			}
		}

		private void EnsureUserSynchronizationEngineAvailable()
		{
			// A null handler means the engine was not provided, and every operation that calls
			// this method fails before doing any work.
			if (_udHandler == null)
			{
				throw BackendException.BadRequest(() => "User synchronization engine is not available");
			}
		}

		#endregion
	}
}
