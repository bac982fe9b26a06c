/*
 * Holds two log verbosity levels for a printing service's settings as a child entity, using the
 * same wrapper pattern as its parent. All state sits in an inner object, and setters replace a
 * frozen inner object with its mutable form before writing. It has no children of its own, so the
 * child-related methods are empty or return Guid.Empty. Its only link is the back reference to
 * PrintingServiceSettings, which a frozen copy keeps as an ID. The parent sets this link through
 * PrintingServiceSettingsIdSetId during cache sync and gives the child its own ID in Identify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Repository.Domain.Attributes;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using Garvovex.Sense.ExtendedFramework;

#pragma warning disable 1591

namespace Repository.Domain.Model
{
  [DataContract]
  [RootObjectType(typeof(PrintingService))]
  [Resource(Name = "LogVerbosity", FullName="PrintingService.Settings.LogVerbosity", Operations = global::Repository.Domain.Attributes.Operations.All)]
  
  
  [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))
]
  
  public class PrintingServiceSettingsLogVerbosity : AbstractRepositoryObject, ICopyable<PrintingServiceSettingsLogVerbosity>, IValidatable<PrintingServiceSettingsLogVerbosity>, IRebuildableEntity
  {
    
    /// <summary>
    /// Holds all state. GetCopyFromCache shares it between wrappers until a setter swaps it for a
    /// mutable copy.
    /// </summary>
    private InnerPrintingServiceSettingsLogVerbosity innerObj;
    /// <summary>
    /// Read and written through the inner object, so innerObj must be assigned first.
    /// </summary>
    private ICachedEntity _cache
    {
      get { return innerObj._cache; }
        set { innerObj._cache = value; }
    }
    /// <summary>
    /// Throws for a frozen instance. The setters do not call it; they unfreeze instead.
    /// </summary>
    public void CheckIsMutable()
    {
        if (innerObj.Immutable)
         {
             throw new InvalidOperationException("Immutable object is not abled to be updated.");
         }
    }
    
    [Key]
    
    
    [Garvovex.Sense.ExtendedFramework.Attributes.InCondensed]
    
    
    [StandardProperty]
    [DataMember(Name="id")]
    public override Guid ID {
      get
      {
        
        return innerObj.ID ;
      
      }
      set
      {
      	
        // Creates the inner object lazily, then unfreezes it, before every write. The other
        // setters repeat this pattern.
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.ID = value;
      }
    }


    
    [Required]
    
    
    
    
    [StandardProperty]
    [System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    [DataMember(Name="createdDate")]
    public override DateTime CreatedDate {
      get
      {
        
        return innerObj.CreatedDate ;
      
      }
      set
      {
      	
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.CreatedDate = value;
      }
    }


    
    [Required]
    
    
    
    
    [StandardProperty]
    [System.ComponentModel.DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
    [DataMember(Name="modifiedDate")]
    public override DateTime ModifiedDate {
      get
      {
        
        return innerObj.ModifiedDate ;
      
      }
      set
      {
      	
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.ModifiedDate = value;
      }
    }


    
    [Required]
    
    
    [StandardProperty]
    
    [MaxLength]
    
    [System.ComponentModel.DefaultValue("")]
    [DataMember(Name="modifiedByUserName")]
    public override String ModifiedByUserName {
      get
      {
        
        return innerObj.ModifiedByUserName ;
      
      }
      set
      {
      	
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.ModifiedByUserName = value;
      }
    }
    
    
    
    /// <summary>
    /// The declared default and the constructor both use Info. Any enum value is accepted.
    /// </summary>
    [IsOptional]
    
    [System.ComponentModel.DefaultValue(ServiceLogVerbosityEnum.Info)]
    [DataMember(Name="logVerbosityAuditActivity")]
    public virtual ServiceLogVerbosityEnum LogVerbosityAuditActivity {
      get
      {
        
        return innerObj.LogVerbosityAuditActivity ;
      
      }
      set
      {
      	
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.LogVerbosityAuditActivity = value;
      }
    }
    
    
    
    /// <summary>
    /// Same default and handling as LogVerbosityAuditActivity.
    /// </summary>
    [IsOptional]
    
    [System.ComponentModel.DefaultValue(ServiceLogVerbosityEnum.Info)]
    [DataMember(Name="logVerbosityService")]
    public virtual ServiceLogVerbosityEnum LogVerbosityService {
      get
      {
        
        return innerObj.LogVerbosityService ;
      
      }
      set
      {
      	
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.LogVerbosityService = value;
      }
    }
    
    /// <summary>
    /// Back reference to the owning settings. It has no DataMember, so DataContract serialization
    /// skips it, and scalar copies set it to null.
    /// </summary>
    [Navigational]
    
    
    
    
    [Required]
    public virtual PrintingServiceSettings PrintingServiceSettings 
    {
      get 
      { 
        return innerObj.PrintingServiceSettings;
      }
      set
      {
      	if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettingsLogVerbosity();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.PrintingServiceSettings = value;
      }
    }

    
    /// <summary>
    /// Writes the parent ID straight to the inner object, even when it is frozen. The parent's
    /// SyncRelatedCache uses this to link or unlink the child.
    /// </summary>
    public void PrintingServiceSettingsIdSetId(Guid id)
    {
      innerObj.PrintingServiceSettingsIdSetId(id);
    }
    
  /// <summary>
  /// The inner object is created first because each property below reads or writes through it.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity()
  {
    innerObj = new InnerPrintingServiceSettingsLogVerbosity();
    ID = default(Guid);
    CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
    ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
    ModifiedByUserName = "";
    LogVerbosityAuditActivity = ServiceLogVerbosityEnum.Info;
    LogVerbosityService = ServiceLogVerbosityEnum.Info;
  }
  
  
  /// <summary>
  /// Runs this(false), and then base.Copy fills the new object from repositoryObject.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity(IRepositoryObject repositoryObject) : this(false)
  {
    base.Copy(repositoryObject, this);
  }

  /// <summary>
  /// The flag is not read. Init here does nothing.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity(bool populateExtensively) : this()
  {
    Init(false);
  }

  /// <summary>
  /// Copies from source into this object. With no children, the depth mapping only changes what is
  /// passed on. The back reference on the target is always cleared.
  /// </summary>
  public void CopyFrom(PrintingServiceSettingsLogVerbosity source,  bool includeStandardProperties = false, bool includeRefsAndChildren = false)
  {
    source.GetScalarCopy(new ModelInstanceCache(),  includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
  }

  public PrintingServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
  {
    return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
  } 

  public PrintingServiceSettingsLogVerbosity GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
  {
    return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
  }
  /// <summary>
  /// Standard properties are copied only on request. Both verbosity levels are always copied, and
  /// PrintingServiceSettings is always reset. refDepth and childDepth have nothing to act on here.
  /// </summary>
  internal PrintingServiceSettingsLogVerbosity GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, PrintingServiceSettingsLogVerbosity target = null)
  {
    var thisT = target ?? new PrintingServiceSettingsLogVerbosity() ;

    if (includeStandardProperties)
    {
      thisT.ID = ID;
      thisT.CreatedDate = CreatedDate;
      thisT.ModifiedDate = ModifiedDate;
      thisT.ModifiedByUserName = ModifiedByUserName;
    }
    
    
    thisT.LogVerbosityAuditActivity = LogVerbosityAuditActivity;
    thisT.LogVerbosityService = LogVerbosityService;
    thisT.PrintingServiceSettings = null;
    return thisT;
  }

  /// <summary>
  /// Shares the same parent object rather than cloning it.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity GetFullCopy()
  {
    return new PrintingServiceSettingsLogVerbosity()
    {
    
        
      ID = ID,
        
        
      CreatedDate = CreatedDate,
        
        
      ModifiedDate = ModifiedDate,
        
        
      ModifiedByUserName = ModifiedByUserName,
      
    
      LogVerbosityAuditActivity = LogVerbosityAuditActivity,
      LogVerbosityService = LogVerbosityService,
        
      PrintingServiceSettings = this.PrintingServiceSettings
        
     
    };
  }
  /// <summary>
  /// Returns this when already frozen. Otherwise a cache from the argument or the current inner
  /// object is required, and the result is a new instance bound to that cache.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity ToImmutable(ICachedEntity cache, bool includeNavigational = true)
  {
    if (innerObj.Immutable)
    {
        return this;
    }
    if (cache == null && _cache == null)
    {
        throw InMemoryMissingCacheObjectException("PrintingServiceSettingsLogVerbosity");
    }
    PrintingServiceSettingsLogVerbosity imm = new PrintingServiceSettingsLogVerbosity();
    imm.innerObj = new InnerPrintingServiceSettingsLogVerbosity();
    imm.innerObj._cache = cache != null ? cache : _cache;
    // These writes pass through the setters while the new inner object is still mutable. The flag
    // is set last, so they do not unfreeze it.
    imm.ID =  this.ID;
    imm.CreatedDate =  this.CreatedDate;
    imm.ModifiedDate =  this.ModifiedDate;
    imm.ModifiedByUserName =  this.ModifiedByUserName;

    
        imm.innerObj.LogVerbosityAuditActivity =  this.LogVerbosityAuditActivity;
        imm.innerObj.LogVerbosityService =  this.LogVerbosityService;
        
    
    // The parent is kept only as its ID. If includeNavigational is false or there is no parent,
    // PrintingServiceSettingsId keeps its default.
    if (includeNavigational)
    {

        if (!innerObj.Immutable)
        {
           if (this.PrintingServiceSettings != null)
           {
               imm.innerObj.PrintingServiceSettingsId = this.PrintingServiceSettings.ID;
           }
        }
        else
        {
            imm.innerObj.PrintingServiceSettingsId = innerObj.PrintingServiceSettingsId;
        }

    }
    

    // cached instances are always immutable
    imm.innerObj.Immutable = true;
    
    return imm;
  }
  /// <summary>
  /// A frozen instance yields a new wrapper around the inner object's mutable form; a mutable one
  /// is returned unchanged.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity ToMutable()
  {
    if (!innerObj.Immutable)
    {
        return this;
    }
    else
    {
        PrintingServiceSettingsLogVerbosity mut = new PrintingServiceSettingsLogVerbosity() {
            innerObj = innerObj.ToMutable()
        };
        
        return mut;
    }
  }
  /// <summary>
  /// Shares this inner object, with its frozen flag and cache, instead of cloning it.
  /// </summary>
  public PrintingServiceSettingsLogVerbosity GetCopyFromCache()
  {
    // do not clone imm't reference cache vals
    return new PrintingServiceSettingsLogVerbosity()
    {
      innerObj = innerObj
    };
  }
    /// <summary>
    /// The cast throws for any other type. Only the back reference is copied.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
        if (source != null)
        {
            var sourceT = (PrintingServiceSettingsLogVerbosity)source;
            
            this.PrintingServiceSettings = sourceT.PrintingServiceSettings;
        }
    }
    
    /// <summary>
    /// Checks that this is a frozen, cached instance. With no children, there is nothing further to
    /// sync.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
        if (!innerObj.Immutable)
        {
            throw new System.Exception("Invalid operation. SyncRelatedCache for PrintingServiceSettingsLogVerbosity is only for cached objects.");
        }
        if (_cache == null)
        {
            throw new System.Exception("Object not in cache.");
        }
        
        
    }
    
    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {

    }
    
    /// <summary>
    /// The entity has no related children, so every name gives Guid.Empty.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {
        return Guid.Empty;
    }
    
    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {

        return new List<Tuple<Type, Guid>>();
    }
    
    /// <summary>
    /// Lists only the standard properties. The two verbosity levels are not included.
    /// </summary>
    public override IDictionary<string,string> GetPropertyValues()
    {
       var returnDictionary = new Dictionary<string, string>();
        returnDictionary.Add("ID", ID.ToString());returnDictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));returnDictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));returnDictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);return returnDictionary;
    }

   
    public override Guid GetSingleReferenceID(string referenceName)
    {
        return Guid.Empty;
    }
    
    /// <summary>
    /// There is no child to create, so this does nothing. The parent's Init builds this object
    /// through the bool constructor.
    /// </summary>
    public override void Init(bool initOptional)
    {
      
    }
    
    /// <summary>
    /// Compares the base values plus both verbosity levels. The parent reference is ignored.
    /// </summary>
    public override bool Equals(Object obj)
    {
        var target = obj as PrintingServiceSettingsLogVerbosity;
        if (target != null && base.Equals(target))
        {
            return LogVerbosityAuditActivity.Equals(target.LogVerbosityAuditActivity) && LogVerbosityService.Equals(target.LogVerbosityService);
        }
        return false;
    }
    
    public override int GetHashCode() 
    { 
        // Both levels use the same multiplier, so they cancel when equal. With both at Info, for
        // example, the two terms XOR to 0 and the result is the base hash. Swapping the two values
        // also leaves the hash unchanged.
        return base.GetHashCode() ^ (LogVerbosityAuditActivity.GetHashCode() * 397) ^ (LogVerbosityService.GetHashCode() * 397);
    }
    
    /// <summary>
    /// A null validator throws. Otherwise the result and broken rules come from the validator.
    /// </summary>
    public bool Validate(IValidator<PrintingServiceSettingsLogVerbosity> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
    {
    	if (validator == null)
    	{
    	  throw new ArgumentNullException("validator");
    	}
    
     	return validator.IsValid(this, operation, out brokenRules);
    }
    
    /// <summary>
    /// Only the base step runs. The ID is normally set by the parent's Identify just before this
    /// call.
    /// </summary>
    public override void Identify()
    {
        base.Identify();

    }

    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
        base.ModifyDate(modifyDate, modifyDateFlag);
    }

    public override void ModifyUserName(string modifiedByUserName)
    {
        base.ModifyUserName(modifiedByUserName);
    }  
    
    /// <summary>
    /// With no child or reference to rebuild, every property name is ignored.
    /// </summary>
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {

    }
  }
  
            

}

#pragma warning restore 1591
