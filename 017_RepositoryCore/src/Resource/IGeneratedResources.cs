using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Repository.Domain.Model;
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Core.Resource;
using Method = Garvovex.Sense.Common.Communication.REST.Server.HTTPMethod;

namespace Repository.Core.Resource
{
    #region LicenseAnalyzerTimeAccessType Resources

	/// <summary>
	/// LicenseAnalyzerTimeAccessType_SelectionTable operations for the LicenseAnalyzerAccessTimeType entity.
	/// </summary>
	public interface ILicenseAnalyzerTimeAccessType_SelectionTableResource
	{
		/// <summary>
		/// Gets a list of condensed LicenseAnalyzerAccessTimeType for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseAnalyzerAccessTimeType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="1dd07080-fe72-8175-0b83-4d23fac96f57")]
		List<LicenseAnalyzerTimeAccessType> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseAnalyzerAccessTimeType for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseAnalyzerAccessTimeType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="65d67273-6816-1ca3-280d-34ea70799359")]
		List<LicenseAnalyzerTimeAccessType> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccesstype/count?filter={filter}", Public = true, ID="a2c06b19-7604-6bab-2488-0420a7352941")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Gets synthetic entity containing specific entity types for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A synthetic entity containing entities of specified types.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccesstype/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID="f58dcedc-5037-5f90-6be1-4a9822e100f5")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets definition of a flat table for the LicenseAnalyzerAccessTimeType entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseAnalyzerAccessTimeType table definition.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseAnalyzerAccessTimeType table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/analyzertimeaccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="941b38e6-930d-f9c9-d4c1-b77109e01ee0")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets definition of a flat table for a filtered selection for the LicenseAnalyzerAccessTimeType entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseAnalyzerAccessTimeType table definition.</param>
		/// <param name="id">Selection id.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseAnalyzerAccessTimeType table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/{id}/license/analyzertimeaccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="fa6a3b6f-f382-b1ac-ac9b-9672e197ea62")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets a selection of type LicenseAnalyzerAccessTimeType matching filter.
		/// </summary>
		/// <param name="filter">Selection filter.</param>
		/// <returns>A selection of LicenseAnalyzerAccessTimeType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/license/analyzertimeaccesstype?filter={filter}", Public = true, ID="b5da5dc7-df2f-ccb8-c96f-7c40ab5721e8")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// Update entities in a selection with a filter.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="item">Synthetic entity containing properties with values to update.</param>
		/// <param name="filter">Selection table filter.</param>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.PUT, URITemplate = "/selection/{id}/license/analyzertimeaccesstype/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID="198e56ca-18d8-9912-f5cd-f529a96387c1")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

		/// <summary>
		/// Delete entities in a selection.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.DELETE, URITemplate = "/selection/{id}/license/analyzertimeaccesstype?filter={filter}", Public = true, ID="cd67702e-941b-7f85-1dbd-8bc01e892be4")]
		void DeleteBySelection(Guid id, string filter = null);
	}


    #endregion

    #region LicenseAnalyzerTimeAccessUsage Resources

	/// <summary>
	/// LicenseAnalyzerTimeAccessUsage_Crud operations for the LicenseAnalyzerAccessTimeUsage entity.
	/// </summary>
	public interface ILicenseAnalyzerTimeAccessUsage_CrudResource
	{
		/// <summary>
		/// Gets a LicenseAnalyzerAccessTimeUsage with specified id.
		/// </summary>
		/// <param name="id">LicenseAnalyzerAccessTimeUsage id.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>LicenseAnalyzerAccessTimeUsage with specified id.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/analyzertimeaccessusage/{id}?privileges={appendPrivileges}", Public = true, ID="a07e7f58-3d04-6469-84e5-6acf3cdf0439")]
		LicenseAnalyzerTimeAccessUsage Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of condensed LicenseAnalyzerAccessTimeUsage matching filter and order criteria.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <param name="orderBy">Order expression.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseAnalyzerAccessTimeUsage matching criteria.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/analyzertimeaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="26ee2e2d-c1ee-86b6-148f-d37bcb9aff09")]
		List<LicenseAnalyzerTimeAccessUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseAnalyzerAccessTimeUsage matching filter and order criteria.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <param name="orderBy">Order expression.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseAnalyzerAccessTimeUsage matching criteria.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/analyzertimeaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="0bf31813-ae0a-6708-c91f-1bf223fd201e")]
		List<LicenseAnalyzerTimeAccessUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries matching filter in the repository.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/analyzertimeaccessusage/count?filter={filter}", Public = true, ID="e96dd47c-8ea5-6934-948d-f8d1e12d954e")]
		int GetCount(string filter = null);

		/// <summary>
		/// Preview all security rule defined privileges on a LicenseAnalyzerAccessTimeUsage.
		/// </summary>
		/// <param name="item">LicenseAnalyzerAccessTimeUsage as a basis for privilege validation.</param>
		/// <param name="privilegesFilter">Integer to filter the list of privileges.</param>
		/// <returns>List of privileges granted for the selected item.</returns>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/analyzertimeaccessusage/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID="ebbfddcd-5015-2fa3-8627-9614f9e8823a")]      
		List<string> PreviewPrivileges(LicenseAnalyzerTimeAccessUsage item, long privilegesFilter = 4294967295);
	}

	/// <summary>
	/// LicenseAnalyzerTimeAccessUsage_Default operations for the LicenseAnalyzerAccessTimeUsage entity.
	/// </summary>
	public interface ILicenseAnalyzerTimeAccessUsage_DefaultResource
	{
		/// <summary>
		/// Get default LicenseAnalyzerAccessTimeUsage.
		/// </summary>
		/// <param name="listEntries">Include list of entities.</param>
		/// <returns>Default LicenseAnalyzerAccessTimeUsage with parents entities and lists of entities.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/analyzertimeaccessusage?listentries={listEntries}", Public = true, ID="3337acde-db59-219b-b547-4029dc257cd7")]
		LicenseAnalyzerTimeAccessUsage GetDefault(bool listEntries = true);
	}

	/// <summary>
	/// LicenseAnalyzerTimeAccessUsage_SelectionTable operations for the LicenseAnalyzerAccessTimeUsage entity.
	/// </summary>
	public interface ILicenseAnalyzerTimeAccessUsage_SelectionTableResource
	{
		/// <summary>
		/// Gets a list of condensed LicenseAnalyzerAccessTimeUsage for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseAnalyzerAccessTimeUsage.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="42df03c5-1eb1-4dd7-b0e9-88255fa22d5a")]
		List<LicenseAnalyzerTimeAccessUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseAnalyzerAccessTimeUsage for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseAnalyzerAccessTimeUsage.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="b6857bf6-7cb1-a561-f03f-3987dced8f8b")]
		List<LicenseAnalyzerTimeAccessUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccessusage/count?filter={filter}", Public = true, ID="08c15487-c53b-c0de-d165-b295b6e9cfaf")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Gets synthetic entity containing specific entity types for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A synthetic entity containing entities of specified types.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/analyzertimeaccessusage/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID="17d3736e-37c8-8ec8-dfb2-64bef69551c4")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets definition of a flat table for the LicenseAnalyzerAccessTimeUsage entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseAnalyzerAccessTimeUsage table definition.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseAnalyzerAccessTimeUsage table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/analyzertimeaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="30212c10-5a89-804a-57ef-69b6b942e9f7")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets definition of a flat table for a filtered selection for the LicenseAnalyzerAccessTimeUsage entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseAnalyzerAccessTimeUsage table definition.</param>
		/// <param name="id">Selection id.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseAnalyzerAccessTimeUsage table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/{id}/license/analyzertimeaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="aa1e4402-5999-f29d-b94f-c2b09666a635")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets a selection of type LicenseAnalyzerAccessTimeUsage matching filter.
		/// </summary>
		/// <param name="filter">Selection filter.</param>
		/// <returns>A selection of LicenseAnalyzerAccessTimeUsage.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/license/analyzertimeaccessusage?filter={filter}", Public = true, ID="c7bd418f-bfd9-eb76-b934-001ee8609da2")]
		Selection CreateSelectionByType(string filter = null);
	}


    #endregion

    #region LicenseDownload Resources

	/// <summary>
	/// LicenseDownload operations for the LicenseDownload entity.
	/// </summary>
	public interface ILicenseDownloadResource
	{
		/// <summary>
		/// Gets a LicenseDownload by name.
		/// </summary>
		/// <param name="serial">Software serial number.</param>
		/// <param name="control">Software control number.</param>
		/// <param name="user">User name.</param>
		/// <param name="org">Organization name.</param>
		/// <returns>License string for authorization of on-premise product.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/download?serial={serial}&control={control}&user={user}&org={org}", Public = true, ID="efb877eb-6295-4e7c-a3fa-429f35300088")]
		string GetByName(string serial, string control, string user, string org);
	}

    #endregion

    #region LicenseLoginAccessType Resources

	/// <summary>
	/// LicenseLoginAccessType_Crud operations for the LicenseAccessType entity.
	/// </summary>
	public interface ILicenseLoginAccessType_CrudResource
	{
		/// <summary>
		/// Gets a LicenseAccessType with specified id.
		/// </summary>
		/// <param name="id">LicenseAccessType id.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>LicenseAccessType with specified id.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccesstype/{id}?privileges={appendPrivileges}", Public = true, ID="4c9b797e-28c3-3db0-1cf4-5ee386b13e29")]
		LicenseLoginAccessType Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of condensed LicenseAccessType matching filter and order criteria.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <param name="orderBy">Order expression.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseAccessType matching criteria.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="a5ae1128-d8bc-4ded-f7bb-26819ae8fc94")]
		List<LicenseLoginAccessType> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseAccessType matching filter and order criteria.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <param name="orderBy">Order expression.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseAccessType matching criteria.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="0f98cc27-a176-759a-b0f8-c81315af87a6")]
		List<LicenseLoginAccessType> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries matching filter in the repository.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccesstype/count?filter={filter}", Public = true, ID="d33c9dce-e47c-4380-d8d6-0c32b2f684aa")]
		int GetCount(string filter = null);

		/// <summary>
		/// Adds a LicenseAccessType.
		/// </summary>
		/// <param name="item">LicenseAccessType entity.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>Newly created LicenseAccessType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccesstype?privileges={appendPrivileges}", BodyParameter = "item", Public = true, ID="c16dd6e0-6dae-42b7-3402-80227e3f06f5")]
		LicenseLoginAccessType Add(LicenseLoginAccessType item, bool appendPrivileges = false);

		/// <summary>
		/// Adds a batch of LicenseAccessType.
		/// </summary>
		/// <param name="items">A list of LicenseAccessType.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of newly created LicenseAccessType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccesstype/many?privileges={appendPrivileges}", BodyParameter = "items", Public = true, ID="474d3bd6-202d-72cf-30fc-409861dbc57a")]
		List<LicenseLoginAccessType> AddMany(List<LicenseLoginAccessType> items, bool appendPrivileges = false);

		/// <summary>
		/// Preview all security create rule defined privileges on LicenseAccessType.
		/// </summary>
		/// <param name="item">LicenseAccessType as a basis for create privilege validation.</param>
		/// <returns>True if the create privilege is granted for the selected item.</returns>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccesstype/previewcreateprivilege", BodyParameter = "item", Public = true, ID="aa49c805-2a04-904a-7833-d5873d6f9c54")]      
		bool PreviewCreatePrivilege(LicenseLoginAccessType item);

		/// <summary>
		/// Preview all security rule defined privileges on a LicenseAccessType.
		/// </summary>
		/// <param name="item">LicenseAccessType as a basis for privilege validation.</param>
		/// <param name="privilegesFilter">Integer to filter the list of privileges.</param>
		/// <returns>List of privileges granted for the selected item.</returns>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccesstype/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID="11f33819-03bf-e7b1-01e8-d99f8e30bb9c")]      
		List<string> PreviewPrivileges(LicenseLoginAccessType item, long privilegesFilter = 4294967295);

		/// <summary>
		/// Updates LicenseAccessType.
		/// </summary>
		/// <param name="item">LicenseAccessType entity.</param>
		/// <param name="id">LicenseAccessType id that will be updated.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>Updated LicenseAccessType.</returns>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.PUT, URITemplate = "/license/loginaccesstype/{id}?privileges={appendPrivileges}", BodyParameter = "item", CanPartialUpdate = true, Public = true, ID="2bb01fa1-dae6-c270-435b-ee1b4d52f045")]
		LicenseLoginAccessType Update(LicenseLoginAccessType item, Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Deletes a LicenseAccessType with specified id.
		/// </summary>
		/// <param name="id">LicenseAccessType id.</param>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.DELETE, URITemplate = "/license/loginaccesstype/{id}", Public = true, ID="e7aa2c88-51dd-3cf5-e8af-c70041ac8bb4")]
		void Delete(Guid id);
	}

	/// <summary>
	/// LicenseLoginAccessType_Default operations for the LicenseAccessType entity.
	/// </summary>
	public interface ILicenseLoginAccessType_DefaultResource
	{
		/// <summary>
		/// Get default LicenseAccessType.
		/// </summary>
		/// <param name="listEntries">Include list of entities.</param>
		/// <returns>Default LicenseAccessType with parents entities and lists of entities.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccesstype?listentries={listEntries}", Public = true, ID="606e788f-5344-5878-640b-b92c82093ae4")]
		LicenseLoginAccessType GetDefault(bool listEntries = true);
	}

	/// <summary>
	/// LicenseLoginAccessType_SelectionTable operations for the LicenseAccessType entity.
	/// </summary>
	public interface ILicenseLoginAccessType_SelectionTableResource
	{
		/// <summary>
		/// Gets a list of condensed LicenseAccessType for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseAccessType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccesstype?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="1b959c86-cd9a-1896-ada3-7a5bdad88b09")]
		List<LicenseLoginAccessType> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseAccessType for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseAccessType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccesstype/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="ec667f93-8380-f043-a486-ab70d20cc509")]
		List<LicenseLoginAccessType> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccesstype/count?filter={filter}", Public = true, ID="7c9d27e8-a055-c29e-96ec-8233fe0a7a36")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Gets synthetic entity containing specific entity types for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A synthetic entity containing entities of specified types.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccesstype/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID="f659fed9-5295-d641-9db4-3501fe94fe04")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets definition of a flat table for the LicenseAccessType entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseAccessType table definition.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseAccessType table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="152846b8-30b1-2568-ac8e-90580bf7f0fc")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets definition of a flat table for a filtered selection for the LicenseAccessType entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseAccessType table definition.</param>
		/// <param name="id">Selection id.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseAccessType table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/{id}/license/loginaccesstype/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="cf117f29-2297-373b-8549-a014abc65167")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets a selection of type LicenseAccessType matching filter.
		/// </summary>
		/// <param name="filter">Selection filter.</param>
		/// <returns>A selection of LicenseAccessType.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/license/loginaccesstype?filter={filter}", Public = true, ID="14482abe-d0b9-564e-b1ab-6b8a6b59f40c")]
		Selection CreateSelectionByType(string filter = null);

		/// <summary>
		/// Update entities in a selection with a filter.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="item">Synthetic entity containing properties with values to update.</param>
		/// <param name="filter">Selection table filter.</param>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.PUT, URITemplate = "/selection/{id}/license/loginaccesstype/synthetic?filter={filter}", BodyParameter = "item", Public = true, ID="deab0749-00cd-4556-8c4b-61aa9c92ed3e")]
		void UpdateSelectionBySynthetic(SyntheticRootEntity item, Guid id, string filter = null);

		/// <summary>
		/// Delete entities in a selection.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.DELETE, URITemplate = "/selection/{id}/license/loginaccesstype?filter={filter}", Public = true, ID="42c62b29-708c-2ac9-1e1c-cb96e4ef71f6")]
		void DeleteBySelection(Guid id, string filter = null);
	}


    #endregion

    #region LicenseLoginAccessUsage Resources

	/// <summary>
	/// LicenseLoginAccessUsage_Crud operations for the LicenseLoginAccessUsage entity.
	/// </summary>
	public interface ILicenseLoginAccessUsage_CrudResource
	{
		/// <summary>
		/// Gets a LicenseLoginAccessUsage with specified id.
		/// </summary>
		/// <param name="id">LicenseLoginAccessUsage id.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>LicenseLoginAccessUsage with specified id.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccessusage/{id}?privileges={appendPrivileges}", Public = true, ID="8ce9bb2d-350b-8ee1-5709-375cfe3903f2")]
		LicenseLoginAccessUsage Get(Guid id, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of condensed LicenseLoginAccessUsage matching filter and order criteria.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <param name="orderBy">Order expression.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseLoginAccessUsage matching criteria.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="c18203bd-5799-d1cf-f228-4a3e763ef7b0")]
		List<LicenseLoginAccessUsage> GetAllAsCondensed(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseLoginAccessUsage matching filter and order criteria.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <param name="orderBy">Order expression.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseLoginAccessUsage matching criteria.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="08a3e1c7-13cd-e2d1-65b9-68dc26862f13")]
		List<LicenseLoginAccessUsage> GetAll(string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries matching filter in the repository.
		/// </summary>
		/// <param name="filter">Filter expression.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccessusage/count?filter={filter}", Public = true, ID="2dd1b28e-1b3d-58c5-40a8-d3f5551b38c8")]
		int GetCount(string filter = null);

		/// <summary>
		/// Preview all security rule defined privileges on a LicenseLoginAccessUsage.
		/// </summary>
		/// <param name="item">LicenseLoginAccessUsage as a basis for privilege validation.</param>
		/// <param name="privilegesFilter">Integer to filter the list of privileges.</param>
		/// <returns>List of privileges granted for the selected item.</returns>
        [Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccessusage/previewprivileges?privilegesFilter={privilegesFilter}", BodyParameter = "item", Public = true, ID="61f92a37-44d2-97f0-5995-3d85df20e8f9")]      
		List<string> PreviewPrivileges(LicenseLoginAccessUsage item, long privilegesFilter = 4294967295);
	}

	/// <summary>
	/// LicenseLoginAccessUsage_Default operations for the LicenseLoginAccessUsage entity.
	/// </summary>
	public interface ILicenseLoginAccessUsage_DefaultResource
	{
		/// <summary>
		/// Get default LicenseLoginAccessUsage.
		/// </summary>
		/// <param name="listEntries">Include list of entities.</param>
		/// <returns>Default LicenseLoginAccessUsage with parents entities and lists of entities.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/license/loginaccessusage?listentries={listEntries}", Public = true, ID="58c84379-12d3-1d2e-4e7f-98fa505274dc")]
		LicenseLoginAccessUsage GetDefault(bool listEntries = true);
	}

	/// <summary>
	/// LicenseLoginAccessUsage_SelectionTable operations for the LicenseLoginAccessUsage entity.
	/// </summary>
	public interface ILicenseLoginAccessUsage_SelectionTableResource
	{
		/// <summary>
		/// Gets a list of condensed LicenseLoginAccessUsage for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of condensed LicenseLoginAccessUsage.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccessusage?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="c03b5373-c255-dc9d-8891-00d9734c6ea6")]
		List<LicenseLoginAccessUsage> GetAllAsCondensedBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets a list of LicenseLoginAccessUsage for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="orderBy">Selection table orderby.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A list of LicenseLoginAccessUsage.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccessusage/full?filter={filter}&orderby={orderBy}&privileges={appendPrivileges}", Public = true, ID="63193e92-6098-b86f-5ae4-38a0da6b13f5")]
		List<LicenseLoginAccessUsage> GetAllBySelection(Guid id, string filter = null, string orderBy = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets number of entries for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <returns>A count of entries.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccessusage/count?filter={filter}", Public = true, ID="8954f246-a9a9-8141-3f82-c8b77a926074")]
		int GetCountBySelection(Guid id, string filter = null);

		/// <summary>
		/// Gets synthetic entity containing specific entity types for a filtered selection table.
		/// </summary>
		/// <param name="id">Selection table id.</param>
		/// <param name="filter">Selection table filter.</param>
		/// <param name="appendPrivileges">Append user privileges on each entity.</param>
		/// <returns>A synthetic entity containing entities of specified types.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.GET, URITemplate = "/selection/{id}/license/loginaccessusage/synthetic?filter={filter}&privileges={appendPrivileges}", Public = true, ID="3aa9f528-33f6-db6c-3fcb-b52020b15435")]
		SyntheticRootEntity GetSyntheticBySelection(Guid id, string filter = null, bool appendPrivileges = false);

		/// <summary>
		/// Gets definition of a flat table for the LicenseLoginAccessUsage entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseLoginAccessUsage table definition.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseLoginAccessUsage table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/license/loginaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="7ebdd2c8-000b-3dfc-5888-d21a5d938613")]
		Table CreateTable(TableDefinition tableDefinition, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets definition of a flat table for a filtered selection for the LicenseLoginAccessUsage entity.
		/// </summary>
		/// <param name="tableDefinition">LicenseLoginAccessUsage table definition.</param>
		/// <param name="id">Selection id.</param>
		/// <param name="filter">Table filter.</param>
		/// <param name="skip">Table skip.</param>
		/// <param name="take">Table take.</param>
		/// <param name="sortColumn">Table sort column.</param>
		/// <param name="orderAscending">Table sort order ascending.</param>
		/// <returns>LicenseLoginAccessUsage table definition with data.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/{id}/license/loginaccessusage/table?filter={filter}&skip={skip}&take={take}&sortColumn={sortColumn}&orderAscending={orderAscending}", BodyParameter = "tableDefinition", Public = true, ID="879f9289-5e47-2be1-826e-c0e00ab88d09")]
		Table CreateTableBySelection(TableDefinition tableDefinition, Guid id, string filter = null, int skip = 0, int take = 0, string sortColumn = null, bool orderAscending = true);

		/// <summary>
		/// Gets a selection of type LicenseLoginAccessUsage matching filter.
		/// </summary>
		/// <param name="filter">Selection filter.</param>
		/// <returns>A selection of LicenseLoginAccessUsage.</returns>
		[Garvovex.Sense.Common.Communication.REST.Server.RESTMethodAttribute(Method = Method.POST, URITemplate = "/selection/license/loginaccessusage?filter={filter}", Public = true, ID="b7214ebb-25e6-875d-25a7-15af74212104")]
		Selection CreateSelectionByType(string filter = null);
	}


    #endregion
}
