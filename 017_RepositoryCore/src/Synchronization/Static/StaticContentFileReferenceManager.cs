/*
 * Brings the FileReference records of one static content reference in line with the files
 * currently on disk. UpdateFileReferences gets a file enumerator for the reference and keeps only
 * files under the static content root. It builds a FileReference for each one, holding the path
 * relative to the root, the size and a hash. Records already on the reference are then updated,
 * new ones are added, and records whose location no longer appears are deleted. The repository and
 * the reference's Files collection are changed together, so the two stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Repository.Core.IO;
using Repository.Core.StaticContent.Common;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Synchronization.Static
{
    internal class StaticContentFileReferenceManager : IStaticContentFileReferenceManager
    {
        private readonly Func<IStaticContentReferenceBase, IStaticContentFileEnumerator> _enumeratorProvider;

        private readonly IModelRepository<FileReference> _fileReferenceRepository;

        private readonly Func<IStreamValidator> _streamValidatorProvider;

        private readonly IRepositoryFolderInformation _repositoryFolderInformation;

        /// <summary>
        ///     Instantiate a StaticContentFileReferenceManager
        /// </summary>
        public StaticContentFileReferenceManager(Func<IStaticContentReferenceBase, IStaticContentFileEnumerator> enumeratorProvider, IModelRepository<FileReference> fileReferenceRepository, Func<IStreamValidator> streamValidatorProvider, IRepositoryFolderInformation repositoryFolderInformation)
        {
            _enumeratorProvider = enumeratorProvider;
            _fileReferenceRepository = fileReferenceRepository;
            _streamValidatorProvider = streamValidatorProvider;
            _repositoryFolderInformation = repositoryFolderInformation;
        }

        /// <summary>
        /// When sourceFile is given, every enumerated file gets its size and hash from sourceFile
        /// instead of from itself.
        /// </summary>
        public void UpdateFileReferences(StaticContentReference sourceReference, FileInfo sourceFile = null)
        {
            var rootFolder = _repositoryFolderInformation.StaticContentRootFolder;

            // The prefix test ignores case, and Location is what follows the root; for example,
            // root "C:\Static" and file "C:\Static\a\b.png" give "\a\b.png". ToList makes sure
            // each file is hashed only once, because the list is also used in the removal pass.
            var fileReferences =
                _enumeratorProvider(sourceReference).EnumerateFiles()
                    .Where(f => f.FullName.StartsWith(rootFolder, StringComparison.OrdinalIgnoreCase))
                    .Select(f => CreateFileReference(f, rootFolder, sourceFile)).ToList();

            foreach (var fileReference in fileReferences)
            {
                var existing = sourceReference.Files.FirstOrDefault(f => f.Location == fileReference.Location);

                if (existing != null)
                {
                    // A null hash means CreateFileReference failed, so the stored size and hash
                    // are left as they are instead of being cleared. The record still survives the
                    // removal pass because its location is in the list.
                    if (fileReference.Hash == null) continue;

                    existing.Hash = fileReference.Hash;
                    existing.Size = fileReference.Size;

                    _fileReferenceRepository.Update(existing);
                }
                else
                {
                    // The new record is given its ID before it is added to the repository and to
                    // the reference.
                    fileReference.Identify();

                    _fileReferenceRepository.Add(fileReference);
                    sourceReference.Files.Add(fileReference);
                }
            }

            // Location is compared exactly, so the same path with different case counts as a
            // different file. ToList copies the matches first because the loop removes items from
            // the collection it is iterating over.
            foreach (var toRemove in sourceReference.Files.Where(x => fileReferences.All(f => f.Location != x.Location)).ToList())
            {
                sourceReference.Files.Remove(toRemove);
                _fileReferenceRepository.Delete(toRemove.ID);
            }
        }

        private FileReference CreateFileReference(FileInfo fileInfo, string rootFolder, FileInfo sourceFile)
        {
            try
            {
                return new FileReference
                {
                    Location = fileInfo.FullName.Substring(rootFolder.Length),
                    Size = sourceFile == null ? fileInfo.Length : sourceFile.Length,
                    Hash = sourceFile == null ? GetHash(fileInfo) : GetHash(sourceFile),
                    FileType = FileTypeEnum.StaticContent
                };
            }
            catch (Exception)
            {
                // Any failure while reading the length or hashing gives a reference with only a
                // location and a type. The update loop then skips it for existing records.
                return new FileReference { Location = fileInfo.FullName.Substring(rootFolder.Length), FileType = FileTypeEnum.StaticContent };
            }
        }

        public string GetHash(FileInfo fileInfo)
        {
            // A new validator is obtained on every call, and the stream is closed once the hash
            // has been computed.
            var hashProvider = _streamValidatorProvider();

            using (var stream = fileInfo.OpenRead())
            {
                return hashProvider.ComputeHash(stream);
            }
        }
    }
}
