/*
 * Holds the settings of a printing service as a domain entity whose state lives in a separate
 * inner object, with every property reading and writing through it. Each setter first creates the
 * inner object if it is missing, then replaces an immutable inner object with the result of its
 * ToMutable before writing. The entity owns one child, LogVerbosity, and holds a navigational
 * reference to its PrintingService. The copy methods decide how much of the child and the
 * reference travels, ToImmutable builds a cache-bound frozen instance that keeps related objects
 * only as IDs, and ToMutable turns it back. Identify, ModifyDate and ModifyUserName pass identity,
 * dates and user name down to the child, so that child must be set before they are called.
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
  [Resource(Name = "Settings", FullName="PrintingService.Settings", Operations = global::Repository.Domain.Attributes.Operations.All)]
  
  
  [AllowedSecurityActions((long)(SecurityActions.Create | SecurityActions.Read | SecurityActions.Update | SecurityActions.Delete))
]
  
  public class PrintingServiceSettings : AbstractRepositoryObject, ICopyable<PrintingServiceSettings>, IValidatable<PrintingServiceSettings>, IRebuildableEntity
  {
    
    /// <summary>
    /// All entity state is kept here. GetCopyFromCache hands the same inner object to a new
    /// wrapper, so several wrappers can share it until one of them writes through a setter.
    /// </summary>
    private InnerPrintingServiceSettings innerObj;
    /// <summary>
    /// The cache reference is stored on the inner object rather than the wrapper, so it goes along
    /// whenever innerObj is shared or replaced.
    /// </summary>
    private ICachedEntity _cache
    {
      get { return innerObj._cache; }
        set { innerObj._cache = value; }
    }
    /// <summary>
    /// Throws for an immutable instance. The property setters do not call it; they swap in a
    /// mutable inner object instead.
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
      	
        // Lazy creation guards writes made before innerObj is assigned. Every other setter in this
        // class repeats this create-then-unfreeze sequence.
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettings();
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
            innerObj = new InnerPrintingServiceSettings();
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
            innerObj = new InnerPrintingServiceSettings();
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
            innerObj = new InnerPrintingServiceSettings();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.ModifiedByUserName = value;
      }
    }
    
    
    
    /// <summary>
    /// The constructor sets the same default of 5 that this attribute declares. The setter accepts
    /// any int and applies no range check.
    /// </summary>
    [IsOptional]
    
    [System.ComponentModel.DefaultValue(5)]
    [DataMember(Name="workingSetSizeHiPct")]
    public virtual int WorkingSetSizeHiPct {
      get
      {
        
        return innerObj.WorkingSetSizeHiPct ;
      
      }
      set
      {
      	
        if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettings();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.WorkingSetSizeHiPct = value;
      }
    }

    
    /// <summary>
    /// Writes the child ID straight to the inner object without the mutable swap the setters
    /// perform, so it also acts on an immutable cached instance, as SyncRelatedCache in the child
    /// class does through the matching method.
    /// </summary>
    public void LogVerbosityIdSetId(Guid id)
    {
      innerObj.LogVerbosityIdSetId(id);
    }
    
    /// <summary>
    /// The one child of this entity. It stays null after the parameterless constructor until Init
    /// or a setter assigns it.
    /// </summary>
    [Child]
    [DataMember(Name="logVerbosity")]
    public virtual PrintingServiceSettingsLogVerbosity LogVerbosity
    {
      get 
      { 
        return innerObj.LogVerbosity;
      }
      set
      {
      	if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettings();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.LogVerbosity = value;
      }
    }
    
    /// <summary>
    /// It has no DataMember, so under DataContract serialization this back reference is never
    /// written. Scalar copies set it to null.
    /// </summary>
    [Navigational]
    
    
    
    
    [Required]
    public virtual PrintingService PrintingService 
    {
      get 
      { 
        return innerObj.PrintingService;
      }
      set
      {
      	if (innerObj == null)
        {
            innerObj = new InnerPrintingServiceSettings();
        }
        if (innerObj.Immutable)
        {
            innerObj = innerObj.ToMutable();
        }
        innerObj.PrintingService = value;
      }
    }

    
    public void PrintingServiceIdSetId(Guid id)
    {
      innerObj.PrintingServiceIdSetId(id);
    }
    
  /// <summary>
  /// innerObj must be created before the property assignments below. Otherwise the getters, and the
  /// cache property, would dereference null. No child is created here.
  /// </summary>
  public PrintingServiceSettings()
  {
    innerObj = new InnerPrintingServiceSettings();
    ID = default(Guid);
    CreatedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
    ModifiedDate = Garvovex.Sense.ExtendedFramework.DateTimeUtilities.SQLMinValue;
    ModifiedByUserName = "";
    WorkingSetSizeHiPct = 5;
  }
  
  
  /// <summary>
  /// Goes through this(false), which runs the parameterless constructor and then Init, so a default
  /// child exists before base.Copy fills the object from repositoryObject.
  /// </summary>
  public PrintingServiceSettings(IRepositoryObject repositoryObject) : this(false)
  {
    base.Copy(repositoryObject, this);
  }

  /// <summary>
  /// The flag is not read. Init(false) always runs and creates a default LogVerbosity child.
  /// </summary>
  public PrintingServiceSettings(bool populateExtensively) : this()
  {
    Init(false);
  }

  /// <summary>
  /// Copies from source into this object. The flag becomes a depth of -1 or 0; with 0 the target's
  /// LogVerbosity is overwritten with null. In every case the target's PrintingService is cleared.
  /// </summary>
  public void CopyFrom(PrintingServiceSettings source,  bool includeStandardProperties = false, bool includeRefsAndChildren = false)
  {
    source.GetScalarCopy(new ModelInstanceCache(),  includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
  }

  public PrintingServiceSettings GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
  {
    // Same bool-to-depth mapping as CopyFrom. A depth of -1 acts as unlimited because decrementing
    // it never reaches 0.
    return GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
  } 

  public PrintingServiceSettings GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
  {
    return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth, null);
  }
  /// <summary>
  /// Core of every scalar copy. Trace: childDepth 1 copies the child with depth 0, and -1 copies it
  /// with -2; only 0 drops it. When target is null, a fresh instance with no child is created.
  /// PrintingService is always cleared, and refDepth is only passed on to the child.
  /// </summary>
  internal PrintingServiceSettings GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, PrintingServiceSettings target = null)
  {
    var thisT = target ?? new PrintingServiceSettings() ;

    if (includeStandardProperties)
    {
      thisT.ID = ID;
      thisT.CreatedDate = CreatedDate;
      thisT.ModifiedDate = ModifiedDate;
      thisT.ModifiedByUserName = ModifiedByUserName;
    }
    
    
    thisT.WorkingSetSizeHiPct = WorkingSetSizeHiPct;
    thisT.LogVerbosity = (childDepth == 0) ? null : (LogVerbosity == null) ? null : LogVerbosity.GetScalarCopy(instanceCache, includeStandardProperties, refDepth, childDepth - 1);
    thisT.PrintingService = null;
    return thisT;
  }

  /// <summary>
  /// Copies all values but shares the same LogVerbosity and PrintingService objects instead of
  /// cloning them. A change to the child through either copy is seen by both.
  /// </summary>
  public PrintingServiceSettings GetFullCopy()
  {
    return new PrintingServiceSettings()
    {
    
        
      ID = ID,
        
        
      CreatedDate = CreatedDate,
        
        
      ModifiedDate = ModifiedDate,
        
        
      ModifiedByUserName = ModifiedByUserName,
      
    
      WorkingSetSizeHiPct = WorkingSetSizeHiPct,
      LogVerbosity = this.LogVerbosity,
        
      PrintingService = this.PrintingService
        
     
    };
  }
  /// <summary>
  /// Returns this when already immutable. A cache is required, from the argument or else from the
  /// current inner object. Otherwise it builds a new frozen instance bound to that cache and leaves
  /// this instance unchanged.
  /// </summary>
  public PrintingServiceSettings ToImmutable(ICachedEntity cache, bool includeNavigational = true)
  {
    if (innerObj.Immutable)
    {
        return this;
    }
    if (cache == null && _cache == null)
    {
        throw InMemoryMissingCacheObjectException("PrintingServiceSettings");
    }
    PrintingServiceSettings imm = new PrintingServiceSettings();
    imm.innerObj = new InnerPrintingServiceSettings();
    imm.innerObj._cache = cache != null ? cache : _cache;
    // These go through the setters while the new inner object is still mutable. Immutable is set
    // only at the end, so these writes do not trigger the swap to a mutable copy.
    imm.ID =  this.ID;
    imm.CreatedDate =  this.CreatedDate;
    imm.ModifiedDate =  this.ModifiedDate;
    imm.ModifiedByUserName =  this.ModifiedByUserName;

    
        imm.innerObj.WorkingSetSizeHiPct =  this.WorkingSetSizeHiPct;
        
        // The frozen instance keeps only the child's ID, not the object. With no child,
        // LogVerbosityId keeps the inner object's default.
        if (!innerObj.Immutable)
        {
           if (this.LogVerbosity != null)
           {
               imm.innerObj.LogVerbosityId = this.LogVerbosity.ID;
           }
        }
        else
        {
            imm.innerObj.LogVerbosityId = innerObj.LogVerbosityId;
        }

    
    // When includeNavigational is false, PrintingServiceId is left unset on the frozen copy.
    if (includeNavigational)
    {

        if (!innerObj.Immutable)
        {
           if (this.PrintingService != null)
           {
               imm.innerObj.PrintingServiceId = this.PrintingService.ID;
           }
        }
        else
        {
            imm.innerObj.PrintingServiceId = innerObj.PrintingServiceId;
        }

    }
    

    // cached instances are always immutable
    imm.innerObj.Immutable = true;
    
    return imm;
  }
  /// <summary>
  /// A mutable instance is returned as is. A frozen one yields a new wrapper around the inner
  /// object's mutable form, leaving the cached instance untouched.
  /// </summary>
  public PrintingServiceSettings ToMutable()
  {
    if (!innerObj.Immutable)
    {
        return this;
    }
    else
    {
        PrintingServiceSettings mut = new PrintingServiceSettings() {
            innerObj = innerObj.ToMutable()
        };
        
        return mut;
    }
  }
  /// <summary>
  /// The new wrapper shares this inner object, and with it the immutable flag and cache. Its first
  /// setter call swaps in a mutable inner object.
  /// </summary>
  public PrintingServiceSettings GetCopyFromCache()
  {
    // do not clone imm't reference cache vals
    return new PrintingServiceSettings()
    {
      innerObj = innerObj
    };
  }
    /// <summary>
    /// The cast throws if source is not a PrintingServiceSettings. Only the PrintingService
    /// reference is copied; the child is not.
    /// </summary>
    public void CopyNavigationalProperties(object source)
    {
        if (source != null)
        {
            var sourceT = (PrintingServiceSettings)source;
            
            this.PrintingService = sourceT.PrintingService;
        }
    }
    
    /// <summary>
    /// Only valid on a frozen instance that knows its cache. It looks up the child by the stored
    /// ID. Add points the child back at this ID, Delete resets it to Guid.Empty, and other actions
    /// or a missing child change nothing.
    /// </summary>
    public void SyncRelatedCache(SyncActionType syncActionType)
    {
        if (!innerObj.Immutable)
        {
            throw new System.Exception("Invalid operation. SyncRelatedCache for PrintingServiceSettings is only for cached objects.");
        }
        if (_cache == null)
        {
            throw new System.Exception("Object not in cache.");
        }
        
        var mutated = _cache.Get<PrintingServiceSettingsLogVerbosity>(innerObj.LogVerbosityId);
        if (mutated != null)
        {
             if (syncActionType == SyncActionType.Add)
             {
                 mutated.PrintingServiceSettingsIdSetId(ID);
             }
             else if (syncActionType == SyncActionType.Delete)
             {
                 mutated.PrintingServiceSettingsIdSetId(Guid.Empty);
             }
        }
        
    }
    
    /// <summary>
    /// Works on the cache passed in, not on _cache. Add inserts the child only when it is absent,
    /// while Update and Delete act only when it is already present, so repeated calls do not
    /// duplicate or fail on lookup.
    /// </summary>
    public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
    {
        var entity = (PrintingServiceSettings)entityObject;

        if (syncActionType == SyncActionType.Add)
        {
            
            if (entity.LogVerbosity != null)
            {
              if (cache.Get<PrintingServiceSettingsLogVerbosity>(entity.LogVerbosity.ID) == null)
              {
                cache.Add(entity.LogVerbosity);
              }
            }
            
        }

        if ((syncActionType == SyncActionType.Update))
        { 
            
            if (entity.LogVerbosity != null) {
              if (cache.Get<PrintingServiceSettingsLogVerbosity>(entity.LogVerbosity.ID) != null)
              {
                cache.Update(entity.LogVerbosity);
              }
            }
        }
        
        if ((syncActionType == SyncActionType.Delete))
        { 
            
            if (entity.LogVerbosity != null) {
              if (cache.Get<PrintingServiceSettingsLogVerbosity>(entity.LogVerbosity.ID) != null)
              {
                cache.Delete<PrintingServiceSettingsLogVerbosity>(entity.LogVerbosity.ID);
              }
            }
        }
        
    }
    
    /// <summary>
    /// Matches only the exact, case-sensitive name "LogVerbosity". Any other name, or a missing
    /// child, gives Guid.Empty.
    /// </summary>
    public override Guid GetRelatedObjectID(string propertyName)
    {

        if (propertyName == "LogVerbosity")
        {
            if (LogVerbosity != null) return LogVerbosity.ID;
            else return Guid.Empty;
        }
        return Guid.Empty;
    }
    
    public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
    {

        return new List<Tuple<Type, Guid>>();
    }
    
    /// <summary>
    /// Lists only this entity's own scalars; the child is not included. Dates use a fixed invariant
    /// pattern, and a null user name becomes an empty string.
    /// </summary>
    public override IDictionary<string,string> GetPropertyValues()
    {
       var returnDictionary = new Dictionary<string, string>();
        returnDictionary.Add("ID", ID.ToString());returnDictionary.Add("CreatedDate", CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));returnDictionary.Add("ModifiedDate", ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));returnDictionary.Add("ModifiedByUserName", ModifiedByUserName ?? string.Empty);returnDictionary.Add("WorkingSetSizeHiPct", WorkingSetSizeHiPct.ToString());return returnDictionary;
    }

   
    /// <summary>
    /// Uses Equals on referenceName, so a null name throws instead of returning Guid.Empty.
    /// </summary>
    public override Guid GetSingleReferenceID(string referenceName)
    {

        if (referenceName.Equals("LogVerbosity"))
        {
            if (LogVerbosity != null) return LogVerbosity.ID;
            else return Guid.Empty;
        }
        return Guid.Empty;
    }
    
    /// <summary>
    /// Replaces any existing child with a new default one. initOptional is not read.
    /// </summary>
    public override void Init(bool initOptional)
    {
      
            LogVerbosity = new PrintingServiceSettingsLogVerbosity(false);
    }
    
    /// <summary>
    /// Adds only WorkingSetSizeHiPct to the base comparison. Neither the child nor the parent
    /// reference takes part.
    /// </summary>
    public override bool Equals(Object obj)
    {
        var target = obj as PrintingServiceSettings;
        if (target != null && base.Equals(target))
        {
            return WorkingSetSizeHiPct.Equals(target.WorkingSetSizeHiPct);
        }
        return false;
    }
    
    public override int GetHashCode() 
    { 
        // Example: with WorkingSetSizeHiPct 5, the result is the base hash XOR 1985, that is 5 ×
        // 397.
        return base.GetHashCode() ^ (WorkingSetSizeHiPct.GetHashCode() * 397);
    }
    
    public bool Validate(IValidator<PrintingServiceSettings> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
    {
    	// A null validator throws before anything is checked. The rules themselves come entirely
    	// from the validator.
    	if (validator == null)
    	{
    	  throw new ArgumentNullException("validator");
    	}
    
     	return validator.IsValid(this, operation, out brokenRules);
    }
    
    public override void Identify()
    {
        base.Identify();

        // The child is given the parent's own ID, so both share one key. LogVerbosity must be
        // non-null here, as Init ensures; the same holds for the two methods below.
        LogVerbosity.ID = ID;
        LogVerbosity.Identify();
        
    }

    public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
    {
        base.ModifyDate(modifyDate, modifyDateFlag);
        // Keeps the child's dates in step with the parent's.
        LogVerbosity.ModifyDate(modifyDate, modifyDateFlag);
    }

    public override void ModifyUserName(string modifiedByUserName)
    {
        base.ModifyUserName(modifiedByUserName);
        // Keeps the child's user name in step with the parent's.
        LogVerbosity.ModifyUserName(modifiedByUserName);

    }  
    
    void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
    {
        // Lowercasing with the invariant culture makes the name match case-insensitive. Unknown
        // names are ignored, and a value of the wrong type makes the cast throw.
        propertyName = propertyName.ToLower(System.Globalization.CultureInfo.InvariantCulture);

        if (propertyName == "logverbosity")
        {
            this.LogVerbosity = (global::Repository.Domain.Model.PrintingServiceSettingsLogVerbosity)singleChildOrRef;
            return;
        }
    }
  }
  
            

}

#pragma warning restore 1591
