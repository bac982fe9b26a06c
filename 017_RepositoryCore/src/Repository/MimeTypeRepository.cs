/*
 * Keeps a MIME type's comma-separated Extensions text in step with its FileExtension rows. On
 * read, the text is rebuilt from the related rows when it is empty. On add, the MIME type is
 * stored first and a FileExtension row is then created for each listed name. On update, the listed
 * names are compared with the stored rows: new names are added and dropped ones deleted. Add and
 * update each run inside one transaction, so the MIME type and its extension rows are written
 * together.
 */
using System.Collections.Generic;
using System.Linq;

using Garvovex.Sense.Common;
using Garvovex.Sense.Logging;
using Repository.Core.Expressions;
using Repository.Core.Repository.Common;
using Repository.Core.Repository.Lookup;
using Repository.Core.Security;
using Repository.Core.Security.RulesEngine;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Core.Validation;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Domain.Repository;

namespace Repository.Core.Repository
{
    internal class MimeTypeRepository : ModelRepository<MimeType>
    {
        /// <summary>
        /// Repository used for every FileExtension add and delete made on behalf of a MIME type.
        /// </summary>
        private readonly IModelRepository<FileExtension> _fileExtensionRepository;

        public MimeTypeRepository(
            ITypeResolver typeResolver,
            ITransactionRepository repository,
            ISecurityFilter securityFilter,
            ICollector<MimeType> collector,
            IQSLogManager logManager,
            IRepositoryFactoryFacade repositoryFactory,
            IAssociatedRulesUtil associatedRulesUtil,
            IExpressionBuilder expressionBuilder,
            IUserContext userContext,
            IPrivileges privileges,
            ITransactionUtility transactionUtility,
            INodeConfig nodeConfig,
            IEntityValidator<MimeType> validator,
            IModelRepository<FileExtension> fileExtensionRepository)
            : base(
                typeResolver,
                repository,
                securityFilter,
                collector,
                logManager,
                repositoryFactory,
                associatedRulesUtil,
                expressionBuilder,
                userContext,
                privileges,
                transactionUtility,
                nodeConfig,
                validator)
        {
            _fileExtensionRepository = fileExtensionRepository;
        }

        /// <summary>
        /// Fills Extensions only when it is null or empty, so a value the caller supplied is not
        /// replaced; for example, related rows pdf and doc give "pdf,doc".
        /// </summary>
        protected override MimeType SetVirtualProperties(MimeType item)
        {
            if (string.IsNullOrEmpty(item.Extensions))
            {
                item.Extensions = string.Join(",", item.FileExtensions.Select(fileExtension => fileExtension.Name));
            }
            return item;
        }

        /// <summary>
        /// The base add runs before the extension rows are created, so each new FileExtension
        /// refers to a MimeType that has already been added. Items with a null or empty Extensions
        /// get no rows.
        /// </summary>
        protected override void ExecuteAddMany(List<MimeType> items)
        {
            TransactionUtility.RunInTransaction(() =>
            {
                base.ExecuteAddMany(items);                
                foreach (var item in items.Where(x => !string.IsNullOrEmpty(x.Extensions)))
                {
                    AddFileExtensions(item.SplitExtensions(), item);
                }                
            });
        }

        protected override IEnumerable<MimeType> ExecuteUpdateMany(IEnumerable<RepositoryObjectPair<MimeType>> itemPairs)
        {
            IEnumerable<MimeType> updatedItems = null;
            TransactionUtility.RunInTransaction(() =>
            {
                // Items without an Extensions list keep their stored extension rows.
                foreach (var itemPair in itemPairs.Where(x => x.Item.Extensions != null))
                {
                    // Full outer join on name, where Left is an incoming name and Right a stored
                    // row. With stored pdf and doc and incoming "pdf, txt", txt has no Right and
                    // is added, doc has no Left and is deleted, and pdf is left alone. An empty
                    // string, as opposed to null, yields no names, so every stored row is deleted.
                    var joinPairs = itemPair.Item.SplitExtensions().FullOuterJoin(
                        itemPair.PersistedItem.FileExtensions,
                        extension => extension,
                        fileExtension => fileExtension.Name
                    ).ToArray();
                    AddFileExtensions(joinPairs.Where(x => x.Left != null && x.Right == null).Select(x => x.Left), itemPair.Item);
                    DeleteFileExtensions(joinPairs.Where(x => x.Left == null && x.Right != null).Select(x => x.Right));
                }
                // The base update runs after the extension rows have changed, inside the same
                // transaction.
                updatedItems = base.ExecuteUpdateMany(itemPairs);
            });

            return updatedItems;
        }

        private void AddFileExtensions(IEnumerable<string> extensions, MimeType mimeType)
        {
            // Names are trimmed again, and each new row gets its identity from Identify before the
            // whole list is passed to AddMany.
            var fileExtensions = extensions.Select(extension => new FileExtension { Name = extension.Trim(), MimeType = mimeType }).ToList();
            fileExtensions.ForEach(fileExtension => fileExtension.Identify());
            _fileExtensionRepository.AddMany(fileExtensions);
        }

        private void DeleteFileExtensions(IEnumerable<FileExtension> fileExtensions)
        {
            _fileExtensionRepository.DeleteMany(fileExtensions);
        }
    }

    internal static class MimeTypeExtensions
    {
        public static IEnumerable<string> SplitExtensions(this MimeType mimeType)
        {
            // Splits on commas, trims each part and drops empty ones, so " pdf, ,doc " gives pdf
            // and doc.
            return mimeType.Extensions.Split(',').Select(extension => extension.Trim()).Where(extension => !string.IsNullOrEmpty(extension));
        }

        /// <summary>
        /// filter IEnumerable<MimeType> with Expression(Linq)
        /// performs where().
        /// </summary>
        /// <param name="mimeTypes"></param> operation will affect on that IEnumerable<MimeType>.
        /// 
        /// <param name="expression"></param> to perform operation.
        /// 
        /// <returns></returns> IEnumerable<MimeType> that contain filtered MimeTypes according to expression
        public static IEnumerable<MimeType> Apply(this IEnumerable<MimeType> mimeTypes, System.Linq.Expressions.Expression expression)
        {
            // AsQueryable over an in-memory sequence makes the filter run in memory over the given
            // MIME types; the expression is turned into a lambda by ToLambda and cast to a
            // MimeType predicate.
            return mimeTypes.AsQueryable().Where((System.Linq.Expressions.Expression<System.Func<MimeType, bool>>)expression.ToLambda<MimeType>());
        }
    }
}
