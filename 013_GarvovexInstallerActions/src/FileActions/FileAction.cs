/*
 * Abstract base for XML-serializable file patch steps that implement IPatchAction, carrying the
 * root folder and relative path each step works on. Every operation is virtual: apply, reverse,
 * their two rollbacks and the two dry runs. Unless overridden, each returns a default result with
 * every flag false and LockedBy null, so a subclass that skips an override reports failure. The
 * two manual-rollback log hooks do nothing here.
 */
using System.Xml.Serialization;
using Garvovex.Installer.Utility.Interfaces;

namespace Garvovex.Installer.Actions.FileActions
{
    /// <summary>
    /// Registers the three subclasses so XmlSerializer can read and write them through
    /// FileAction-typed references.
    /// </summary>
    [XmlInclude(typeof(NewFileAction))]
    [XmlInclude(typeof(RemoveFileAction))]
    [XmlInclude(typeof(ReplaceFileAction))]
    public abstract class FileAction : IPatchAction
    {
        [XmlElement("Name")]
        public string Name { get; set; }

        [XmlElement("RootFolder")]
        public string RootFolder { get; set; }

        [XmlElement("RelativePath")]
        public string RelativePath { get; set; }

        public virtual ActionResult Apply(IFileOperationManager fileOperationManager)
        {
            return new ActionResult();
        }

        public virtual ActionResult Reverse(IFileOperationManager fileOperationManager)
        {
            return new ActionResult();
        }

        public virtual ActionResult RollbackApply(IFileOperationManager fileOperationManager)
        {
            return new ActionResult();
        }

        public virtual ActionResult RollbackReverse(IFileOperationManager fileOperationManager)
        {
            return new ActionResult();
        }

        public virtual DryRunResult ApplyDryRun(IFileOperationManager fileOperationManager)
        {
            return new DryRunResult();
        }

        public virtual DryRunResult ReverseDryRun(IFileOperationManager fileOperationManager)
        {
            return new DryRunResult();
        }

        public virtual void LogManualRollbackApply()
        {
        }

        public virtual void LogManualRollbackReverse()
        {
        }
    }
}
