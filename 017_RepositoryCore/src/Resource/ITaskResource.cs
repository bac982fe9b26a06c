/*
 * Starts and stops tasks over POST routes, one or many at a time. Start and StartByName use a
 * /synchronous path and return a Guid. StartAsync and StartByNameAsync use the plain path and
 * return nothing. StartMany and StopMany read an array of task ids from the body. Every route is
 * Public.
 */
using Garvovex.Sense.Common.Communication.REST.Server;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Resource
{
    public interface ITaskResource
    {
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/start/synchronous", Public = true, ID = "bd564e10-d18c-43c5-9157-3d597e682417")]
        Guid Start(Guid id);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/start", Public = true, ID = "e28675c1-2c35-4391-9639-42b6dfe74238")]
        void StartAsync(Guid id);

        /// <summary>
        /// The task is named in the query, not by id in the path as in Start.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/start/synchronous?name={name}", Public = true, ID = "0a7dea51-dab1-4b91-9b0f-1cc19c86d71f")]
        Guid StartByName(string name);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/start?name={name}", Public = true, ID = "518221b4-4cb1-4d2c-9914-a878c9bbec24")]
        void StartByNameAsync(string name);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/start/many", BodyParameter = "taskIDs", Public = true, ID = "3892d21c-7c5b-42f5-8042-745129ea0f51")]
        void StartMany(Guid[] taskIDs);

        /// <summary>
        /// Stop has only this single-id form and a many form, with no synchronous variant and no
        /// return value.
        /// </summary>
        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/{id}/stop", Public = true, ID = "81edd37b-4450-4938-bc4b-71a992e3cecb")]
        void Stop(Guid id);

        [RESTMethod(Method = HTTPMethod.POST, URITemplate = "/stop/many", BodyParameter = "taskIDs", Public = true, ID = "94798bd5-5c6b-4642-a472-78c7cb81951c")]
        void StopMany(Guid[] taskIDs);
    }
}
