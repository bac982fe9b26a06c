/*
 * Wraps every field of an ODAG request entity in a private inner object and exposes the fields as
 * serializable, attribute-tagged properties for the repository. Each property setter creates the
 * inner object if it is missing. When that inner object is marked immutable, the setter first
 * replaces it with its ToMutable result, so writes never reach an immutable inner object.
 * ToImmutable builds a cache-bound copy that keeps the four references only as IDs, while
 * ToMutable and GetCopyFromCache produce new wrappers around an inner object. The copy methods,
 * Equals, GetHashCode, GetPropertyValues and the reference lookups all read through the same
 * public properties.
 */
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Repository.Domain.Attributes;
using Repository.Domain.Exceptions;
using Repository.Domain.Model.Interfaces;
using Repository.Domain.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;
using Garvovex.Sense.ExtendedFramework;
using Garvovex.Sense.ExtendedFramework.Attributes;

namespace Repository.Domain.Model
{
    /// <summary>
    /// Generated Repository Root Object.
    /// </summary>
    ///<Resource>
    ///<Operations>All</Operations>
    ///<FullName>OdagRequest</FullName>
    ///<Name>OdagRequest</Name>
    ///</Resource>
    ///<AllowedSecurityActions>79</AllowedSecurityActions>
    [DataContract]
    [Resource(Name = "OdagRequest", FullName = "OdagRequest", Operations = Operations.All)]
    [AllowedSecurityActions(79L)]
    public class OdagRequest : AbstractRepositoryRootObject, ICopyable<OdagRequest>, IValidatable<OdagRequest>, IOwnedObject, IOwnedResourceObject, IRebuildableEntity
    {
        /// <summary>
        /// Holds all field values and the immutability flag. Every property, the _cache accessor
        /// and the *IdSetId methods read or write through it, so replacing it swaps the whole state
        /// at once. The constructors assign it first, and the property getters do not guard against
        /// it being null.
        /// </summary>
        private InnerOdagRequest innerObj;
		
        /// <summary>
        /// Forwards to the inner object, so the cache travels with whatever inner object is
        /// current. When a setter swaps in a mutable copy, the cache seen here is whatever that
        /// copy carries. ToImmutable and SyncRelatedCache read it to decide whether a cache is
        /// attached.
        /// </summary>
        private ICachedEntity _cache
        {
            get { return this.innerObj._cache; }
            set { this.innerObj._cache = value; }
        }
        /// <summary>
        /// Only reports the state: it throws InvalidOperationException when the inner object is
        /// immutable and otherwise does nothing. The property setters do not call it, because they
        /// swap in a mutable inner object instead of refusing the write.
        /// </summary>
        public void CheckIsMutable()
        {
           if(this.innerObj.Immutable) 
              throw new InvalidOperationException("Immutable object is not abled to be updated.");
        }
		
        /// <summary>
        /// Generated Property.
        /// Description:
        /// </summary>
        [Key]
        [InCondensedAttribute]
        [StandardProperty]
        [DataMember(Name = "id")]
        public override System.Guid ID
        {
           get 
           {
               // Reads straight from the inner object with no null check, unlike the setter below;
               // every constructor assigns innerObj before any getter can run.
               return this.innerObj.ID;
           }
           set 
           {
               // Same guard in every property setter of this class: a wrapper whose inner object
               // was never assigned gets a fresh InnerOdagRequest instead of throwing
               // NullReferenceException on the write.
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               // Writes go to the result of ToMutable so that an immutable inner object, which
               // GetCopyFromCache lets several wrappers share, is left untouched. Only this
               // wrapper switches to the new inner object, and the others keep the old values.
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // ID is not compared field by field in Equals below, so whether it affects equality
               // depends on base.Equals. GetScalarCopy copies it only when
               // includeStandardProperties is true, and ToImmutable sets it through this setter
               // while the new inner object is still mutable.
               this.innerObj.ID = value;
           }
        }

        /// <summary>
        /// Generated Property.
        /// Description: Read-only property automatically set when creating an object. It is the creation date.
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "createdDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime CreatedDate
        {
           get 
           {
               return this.innerObj.CreatedDate;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Starts at DateTimeUtilities.SQLMinValue from the parameterless constructor. Like
               // the other standard properties, GetScalarCopy copies it only when
               // includeStandardProperties is true, but GetFullCopy and ToImmutable always carry
               // it over.
               this.innerObj.CreatedDate = value;
           }
        }

        /// <summary>
        /// Generated Property.
        /// Description: Read-only property automatically set when updating an object. It is the modification date.
        /// </summary>
        [Required]
        [StandardProperty]
        [DataMember(Name = "modifiedDate")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public override System.DateTime ModifiedDate
        {
           get 
           {
               return this.innerObj.ModifiedDate;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Besides direct assignment, ModifyDate below can change this value. That override
               // only hands the call to the base class, so which field a given ModifyDateFlag
               // touches is decided there.
               this.innerObj.ModifiedDate = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Read-only property automatically set when updating an object. The modifiedByUserName contains the user name coresponding to the modify action.
        /// </summary>
        [Required]
        [StandardProperty]
        [MaxLength]
        [DataMember(Name = "modifiedByUserName")]
        [DefaultValue("")]
        public override System.String ModifiedByUserName
        {
           get 
           {
               return this.innerObj.ModifiedByUserName;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // ModifyUserName below also defers to the base class. GetPropertyValues reports a
               // null here as an empty string, so null and "" look the same in that dictionary.
               this.innerObj.ModifiedByUserName = value;
           }
        }
		
        /// <summary>
        /// Calls the common implementation to set a certain property value
        /// </summary>            
        public void OwnerIdSetId(Guid id)
        {
            // Unlike the property setters, this passes the ID straight to the current inner
            // object. It neither creates the inner object when it is null nor swaps an immutable
            // one for a mutable copy, so it relies on innerObj already being set.
            this.innerObj.OwnerIdSetId(id);
        }


        /// <summary>
        /// Generated Property.
        /// Description: 
        /// </summary>
        [Reference]
        [SecurityAccessible]
        [DataMember(Name = "owner")]
        public virtual User Owner
        {
           get 
           {
               return this.innerObj.Owner;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Owner is not part of Equals or GetHashCode. GetSecurityRelatedEntities reports it
               // as a User entry and GetFullCopy shares the same instance. ToImmutable keeps only
               // Owner.ID as OwnerId and leaves OwnerId unset when Owner is null.
               this.innerObj.Owner = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Points to a custom User that represents who created this OdagRequest
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(255)]
        [DataMember(Name = "createdByAnonymousUser")]
        [DefaultValue("")]
        public virtual System.String CreatedByAnonymousUser
        {
           get 
           {
               return this.innerObj.CreatedByAnonymousUser;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // First field compared in Equals. Strings there are compared with string.Equals, so
               // a null value equals only another null and letter case matters. This setter does
               // not check the 255 in MaxLength.
               this.innerObj.CreatedByAnonymousUser = value;
           }
        }
		
        /// <summary>
        /// Calls the common implementation to set a certain property value
        /// </summary>            
        public void LinkIdSetId(Guid id)
        {
            // Same direct write as OwnerIdSetId, here for the Link reference's ID.
            this.innerObj.LinkIdSetId(id);
        }


        /// <summary>
        /// Generated Property.
        /// Description: 
        /// </summary>
        [Reference]
        [IsOptional]
        [InCondensedAttribute]
        [SecurityAccessible]
        [DataMember(Name = "link")]
        public virtual OdagLink Link
        {
           get 
           {
               return this.innerObj.Link;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // GetSecurityRelatedEntities reports it as an OdagLink entry, and ToImmutable keeps
               // it only as LinkId. GetScalarCopy copies it only when refDepth is not zero, so
               // CopyFrom without includeRefsAndChildren sets it to null on the target.
               this.innerObj.Link = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Resource Id of the selection app
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(60)]
        [DataMember(Name = "selectionAppId")]
        [DefaultValue("")]
        public virtual System.String SelectionAppId
        {
           get 
           {
               return this.innerObj.SelectionAppId;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // A plain string compared in Equals and hashed in GetHashCode. Nothing here ties it
               // to GeneratedApp or any other reference, and the setter does not enforce the
               // length of 60.
               this.innerObj.SelectionAppId = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Origin name of the selection app
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(255)]
        [DataMember(Name = "selectionAppOrigName")]
        [DefaultValue("")]
        public virtual System.String SelectionAppOrigName
        {
           get 
           {
               return this.innerObj.SelectionAppOrigName;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Every GetScalarCopy copies it regardless of the flags, as it does all
               // non-standard scalar fields; only ID and the three audit fields sit behind
               // includeStandardProperties.
               this.innerObj.SelectionAppOrigName = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Name of the loaded sheet inside the selection app
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(256)]
        [DataMember(Name = "sheetname")]
        [DefaultValue("")]
        public virtual System.String Sheetname
        {
           get 
           {
               return this.innerObj.Sheetname;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Its serialized member name is the all-lowercase "sheetname", unlike the
               // camel-case names of the other members, so payloads must use that spelling.
               this.innerObj.Sheetname = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Reserved for future use
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(255)]
        [DataMember(Name = "clientContextHandle")]
        [DefaultValue("")]
        public virtual System.String ClientContextHandle
        {
           get 
           {
               return this.innerObj.ClientContextHandle;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Stored, copied, compared and hashed like the other optional strings; nothing in
               // this class reads its value to make a decision.
               this.innerObj.ClientContextHandle = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Object id of target sheet
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(255)]
        [DataMember(Name = "targetSheet")]
        [DefaultValue("")]
        public virtual System.String TargetSheet
        {
           get 
           {
               return this.innerObj.TargetSheet;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Holds only the text it is given; no check here ties it to Sheetname or
               // SelectionAppId.
               this.innerObj.TargetSheet = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: App name which is used to generate dynamic view app
        /// </summary>
        [IsOptional]
        [MaxLength(255)]
        [DataMember(Name = "generatedAppOrigName")]
        [DefaultValue("")]
        public virtual System.String GeneratedAppOrigName
        {
           get 
           {
               return this.innerObj.GeneratedAppOrigName;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               this.innerObj.GeneratedAppOrigName = value;
           }
        }
		
        /// <summary>
        /// Calls the common implementation to set a certain property value
        /// </summary>            
        public void GeneratedAppIdSetId(Guid id)
        {
            // Same direct write as OwnerIdSetId, for the GeneratedApp reference.
            this.innerObj.GeneratedAppIdSetId(id);
        }


        /// <summary>
        /// Generated Property.
        /// Description: 
        /// </summary>
        [Reference]
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "generatedApp")]
        public virtual App GeneratedApp
        {
           get 
           {
               return this.innerObj.GeneratedApp;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // GeneratedApp is the one reference that GetSecurityRelatedEntities leaves out.
               // GetRelatedObjectID, GetSingleReferenceID and GetPropertyValues still report it,
               // and populateExtensively fills it with a new App.
               this.innerObj.GeneratedApp = value;
           }
        }
		
        /// <summary>
        /// Calls the common implementation to set a certain property value
        /// </summary>            
        public void EngineGroupIdSetId(Guid id)
        {
            // Same direct write as OwnerIdSetId, for the EngineGroup reference.
            this.innerObj.EngineGroupIdSetId(id);
        }


        /// <summary>
        /// Generated Property.
        /// Description: 
        /// </summary>
        [Reference]
        [IsOptional]
        [SecurityAccessible]
        [DataMember(Name = "engineGroup")]
        public virtual OdagEngineGroup EngineGroup
        {
           get 
           {
               return this.innerObj.EngineGroup;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // GetSecurityRelatedEntities lists it as an OdagEngineGroup entry, and ToImmutable
               // keeps it only as EngineGroupId.
               this.innerObj.EngineGroup = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Request Id of parent. It is null if request is NOT cluster OdagRequest
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(60)]
        [DataMember(Name = "parentRequestId")]
        [DefaultValue("")]
        public virtual System.String ParentRequestId
        {
           get 
           {
               return this.innerObj.ParentRequestId;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Kept as free text with an empty-string default. This class never resolves it to
               // another OdagRequest, and nothing here links it to OdagRequestKind.
               this.innerObj.ParentRequestId = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Type of associated OdagRequest
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [SecurityAccessible]
        [DataMember(Name = "odagRequestKind")]
        [DefaultValue(OdagRequestKindEnum.single)]
        public virtual OdagRequestKindEnum OdagRequestKind
        {
           get 
           {
               return this.innerObj.OdagRequestKind;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Defaults to single in the constructor. Equals and GetHashCode include it, but
               // GetPropertyValues has no entry for it or for the other two enum properties.
               this.innerObj.OdagRequestKind = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Status of OdagRequest
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [SecurityAccessible]
        [DataMember(Name = "odagRequestState")]
        [DefaultValue(OdagRequestStateEnum.validating)]
        public virtual OdagRequestStateEnum OdagRequestState
        {
           get 
           {
               return this.innerObj.OdagRequestState;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Starts at validating. The setter accepts any value in any order, so this class
               // keeps no rules about state transitions.
               this.innerObj.OdagRequestState = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: engine
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [MaxLength(255)]
        [DataMember(Name = "engine")]
        [DefaultValue("")]
        public virtual System.String Engine
        {
           get 
           {
               return this.innerObj.Engine;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // A plain string, distinct from the EngineGroup reference; it is not one of the
               // security-related entities.
               this.innerObj.Engine = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Timestamp of when generate order started in UTC.
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "startedAt")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual System.DateTime StartedAt
        {
           get 
           {
               return this.innerObj.StartedAt;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // StartedAt and FinishedAt both default to SQLMinValue and are set independently;
               // nothing here requires FinishedAt to follow StartedAt.
               this.innerObj.StartedAt = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Timestamp of when order is completed in UTC.
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "finishedAt")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual System.DateTime FinishedAt
        {
           get 
           {
               return this.innerObj.FinishedAt;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               this.innerObj.FinishedAt = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Status of app load by packager
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "odagRequestLoadStatus")]
        [DefaultValue(OdagRequestLoadStatusEnum.pending)]
        public virtual OdagRequestLoadStatusEnum OdagRequestLoadStatus
        {
           get 
           {
               return this.innerObj.OdagRequestLoadStatus;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Defaults to pending. Like the other enums it takes any value and is left out of
               // GetPropertyValues.
               this.innerObj.OdagRequestLoadStatus = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Time (in minutes) that determines how long a generated OdagRequest should be kept in the database after being generated.
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "timeToLive")]
        [DefaultValue(0)]
        public virtual int TimeToLive
        {
           get 
           {
               return this.innerObj.TimeToLive;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // No range check: zero, the constructor default, and negative values are stored as
               // given. No code in this class derives PurgeAfter from it.
               this.innerObj.TimeToLive = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Time (in UTC) for when the order should be purged from the database
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "purgeAfter")]
        [DefaultValue(typeof(DateTime), "01/01/1753 00:00:00")]
        public virtual System.DateTime PurgeAfter
        {
           get 
           {
               return this.innerObj.PurgeAfter;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Set only by its caller; no code here adds TimeToLive to FinishedAt or any other
               // date to produce it.
               this.innerObj.PurgeAfter = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Estimation app expression
        /// </summary>
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "curRowEstExpr")]
        [DefaultValue("")]
        public virtual System.String CurRowEstExpr
        {
           get 
           {
               return this.innerObj.CurRowEstExpr;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Stored as given, with no length check in the setter; Equals and GetHashCode
               // include it.
               this.innerObj.CurRowEstExpr = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Lower bound for current predicted generated app size (in KB)
        /// </summary>
        [IsOptional]
        [DataMember(Name = "curRowEstLowBound")]
        public virtual int CurRowEstLowBound
        {
           get 
           {
               return this.innerObj.CurRowEstLowBound;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // The constructor gives none of the three row-estimate integers a value, so a new
               // object holds whatever the inner object starts with. No check keeps this low bound
               // at or below CurRowEstHighBound.
               this.innerObj.CurRowEstLowBound = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Max value of curRowEst over time window set
        /// </summary>
        [IsOptional]
        [DataMember(Name = "curRowEstHighBound")]
        public virtual int CurRowEstHighBound
        {
           get 
           {
               return this.innerObj.CurRowEstHighBound;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               this.innerObj.CurRowEstHighBound = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Total number of rows in generated OdagRequest
        /// </summary>
        [IsOptional]
        [DataMember(Name = "actualRowEst")]
        public virtual int ActualRowEst
        {
           get 
           {
               return this.innerObj.ActualRowEst;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               this.innerObj.ActualRowEst = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Binding state of required entities based on binding expressions
        /// </summary>
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "bindingState")]
        [DefaultValue("")]
        public virtual System.String BindingState
        {
           get 
           {
               return this.innerObj.BindingState;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Setting it does not update BindingStateHash. Equals compares the two separately,
               // so the caller must keep them in step.
               this.innerObj.BindingState = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Hash value of binding state. Can be used to quickly find a matching OdagRequest.
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "bindingStateHash")]
        public virtual long BindingStateHash
        {
           get 
           {
               return this.innerObj.BindingStateHash;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               this.innerObj.BindingStateHash = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: JSON representation of required entities and associated selected fields (generic and from selection app sheet) and selected values. Thereafter it will be used when loading the generated app to add the selections.
        /// </summary>
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "selectionState")]
        [DefaultValue("")]
        public virtual System.String SelectionState
        {
           get 
           {
               return this.innerObj.SelectionState;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // As with BindingState, SelectionStateHash is stored separately and is not
               // recomputed here when this string changes.
               this.innerObj.SelectionState = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: Hash value of selection state. Can be used to quickly find a matching OdagRequest.
        /// </summary>
        [IsOptional]
        [InCondensedAttribute]
        [DataMember(Name = "selectionStateHash")]
        public virtual long SelectionStateHash
        {
           get 
           {
               return this.innerObj.SelectionStateHash;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               this.innerObj.SelectionStateHash = value;
           }
        }
		
        /// <summary>
        /// Generated Property.
        /// Description: String containing operability issue encountered during the execution. It should not contain user facing error messages.
        /// </summary>
        [IsOptional]
        [MaxLength]
        [DataMember(Name = "messages")]
        [DefaultValue("")]
        public virtual System.String Messages
        {
           get 
           {
               return this.innerObj.Messages;
           }
           set 
           {
               if(this.innerObj == null)
                  this.innerObj = new InnerOdagRequest();
               
               if(this.innerObj.Immutable)
                  this.innerObj = this.innerObj.ToMutable();
               // Last field in the Equals and GetHashCode chains. A field added to this class must
               // also be added to both of those, and to GetScalarCopy, GetFullCopy, ToImmutable
               // and GetPropertyValues, to be carried through every path.
               this.innerObj.Messages = value;
           }
        }
    

        /// <summary>
        /// Generated Constructor.
        /// </summary>
		public OdagRequest():
            base()
        {  
            // Assigned before any property so that the getters, which lack the setters' null
            // guard, work even for the fields this list leaves unset: the three row estimates, the
            // two hashes and the four references.
            this.innerObj = new InnerOdagRequest();
            // The ID here is the default value produced by new Guid(), not a generated identifier;
            // Guid.NewGuid is not called anywhere in this class.
            this.ID = new Guid();
            // Every DateTime field gets DateTimeUtilities.SQLMinValue in this constructor,
            // including StartedAt, FinishedAt and PurgeAfter below.
            this.CreatedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedDate = DateTimeUtilities.SQLMinValue;
            this.ModifiedByUserName = "";
            this.CreatedByAnonymousUser = "";
            this.SelectionAppId = "";
            this.SelectionAppOrigName = "";
            this.Sheetname = "";
            this.ClientContextHandle = "";
            this.TargetSheet = "";
            this.GeneratedAppOrigName = "";
            this.ParentRequestId = "";
            // The two enum defaults here and OdagRequestLoadStatus below use the same enum members
            // named in their DefaultValue attributes.
            this.OdagRequestKind = OdagRequestKindEnum.single;
            this.OdagRequestState = OdagRequestStateEnum.validating;
            this.Engine = "";
            this.StartedAt = DateTimeUtilities.SQLMinValue;
            this.FinishedAt = DateTimeUtilities.SQLMinValue;
            this.OdagRequestLoadStatus = OdagRequestLoadStatusEnum.pending;
            this.TimeToLive = 0;
            this.PurgeAfter = DateTimeUtilities.SQLMinValue;
            this.CurRowEstExpr = "";
            this.BindingState = "";
            this.SelectionState = "";
            this.Messages = "";
        }
		
        /// <summary>
        /// Generated Constructor.
        /// </summary>
		public OdagRequest(IRepositoryObject repositoryObject):
            this(false)
        {  
            // Runs after this(false), which has already run the parameterless constructor and
            // Init, so base.Copy overwrites those defaults with values from repositoryObject.
            base.Copy(repositoryObject, this);
        }
		
        /// <summary>
        /// Generated Constructor.
        /// </summary>
        /// <param name="populateExtensively">
        /// Indicates whether the constructed object should have extensively populated all of its properties with default values instead of dbNull.Value
        /// </param>
        public OdagRequest(bool populateExtensively):
            this()
        {
            // Init is overridden below with an empty body, so for this class the call has no
            // effect. The argument is always false, whatever populateExtensively is.
            this.Init(false);
			
            // When true, the four references get freshly constructed empty objects instead of
            // staying unset, so code that walks the references finds non-null instances. These
            // objects carry their own constructor defaults and are not loaded from anywhere.
            if(populateExtensively)
            {	
                this.Owner = new User();
            	
                this.Link = new OdagLink();
            	
                this.GeneratedApp = new App();
            	
                this.EngineGroup = new OdagEngineGroup();
            }
        }

        #region Copy / Clone methods
		
        /// <summary>
        /// Generated Method.
        /// </summary>
        public void CopyFrom(OdagRequest source, bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Copies from source into this object with a fresh ModelInstanceCache, using depth -1
            // when references are wanted and 0 otherwise. With 0, GetScalarCopy sets this object's
            // four references to null. ID and the audit fields are overwritten only when
            // includeStandardProperties is true.
            source.GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0, this);
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public OdagRequest GetScalarCopy(bool includeStandardProperties = false, bool includeRefsAndChildren = false)
        {
            // Maps the flag to depths. True gives -1, which never reaches zero when decremented,
            // so references are followed without a depth limit; false gives 0, which copies no
            // references.
            return this.GetScalarCopy(includeStandardProperties, includeRefsAndChildren ? -1 : 0, includeRefsAndChildren ? -1 : 0);
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public OdagRequest GetScalarCopy(bool includeStandardProperties, int refDepth, int childDepth)
        {
            // Each public copy entry point creates a new ModelInstanceCache, so separate copy
            // calls share nothing through it.
            return GetScalarCopy(new ModelInstanceCache(), includeStandardProperties, refDepth, childDepth);
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        internal OdagRequest GetScalarCopy(ModelInstanceCache instanceCache, bool includeStandardProperties, int refDepth, int childDepth, OdagRequest target = null)
        {
            // CopyFrom supplies a target that is filled in place. Otherwise the copy goes into a
            // new object from the parameterless constructor, so any field not copied below keeps
            // its constructor default.
            OdagRequest returnObj = target ?? new OdagRequest();
            // Only ID, the two dates and ModifiedByUserName sit behind this flag. Without it, a
            // new copy keeps the constructor defaults for them and a CopyFrom target keeps its own
            // values.
            if(includeStandardProperties)
            {
                returnObj.ID = ID;
                returnObj.CreatedDate = CreatedDate;
                returnObj.ModifiedDate = ModifiedDate;
                returnObj.ModifiedByUserName = ModifiedByUserName;
            }
            returnObj.CreatedByAnonymousUser = CreatedByAnonymousUser;
            returnObj.SelectionAppId = SelectionAppId;
            returnObj.SelectionAppOrigName = SelectionAppOrigName;
            returnObj.Sheetname = Sheetname;
            returnObj.ClientContextHandle = ClientContextHandle;
            returnObj.TargetSheet = TargetSheet;
            returnObj.GeneratedAppOrigName = GeneratedAppOrigName;
            returnObj.ParentRequestId = ParentRequestId;
            returnObj.OdagRequestKind = OdagRequestKind;
            returnObj.OdagRequestState = OdagRequestState;
            returnObj.Engine = Engine;
            returnObj.StartedAt = StartedAt;
            returnObj.FinishedAt = FinishedAt;
            returnObj.OdagRequestLoadStatus = OdagRequestLoadStatus;
            returnObj.TimeToLive = TimeToLive;
            returnObj.PurgeAfter = PurgeAfter;
            returnObj.CurRowEstExpr = CurRowEstExpr;
            returnObj.CurRowEstLowBound = CurRowEstLowBound;
            returnObj.CurRowEstHighBound = CurRowEstHighBound;
            returnObj.ActualRowEst = ActualRowEst;
            returnObj.BindingState = BindingState;
            returnObj.BindingStateHash = BindingStateHash;
            returnObj.SelectionState = SelectionState;
            returnObj.SelectionStateHash = SelectionStateHash;
            returnObj.Messages = Messages;
            // The reference rule, traced: with refDepth 0 the reference becomes null. With
            // refDepth 1 the referenced type's GetScalarCopy receives depth 0. With -1 the depth
            // goes to -2, -3 and so on and never hits 0. The same instanceCache is handed to
            // GetOrAdd and down every level, so one copy operation uses a single cache. childDepth
            // is passed on unchanged.
            returnObj.Owner = refDepth != 0 ? instanceCache.GetOrAdd(Owner, dst => Owner?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            returnObj.Link = refDepth != 0 ? instanceCache.GetOrAdd(Link, dst => Link?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            returnObj.GeneratedApp = refDepth != 0 ? instanceCache.GetOrAdd(GeneratedApp, dst => GeneratedApp?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            returnObj.EngineGroup = refDepth != 0 ? instanceCache.GetOrAdd(EngineGroup, dst => EngineGroup?.GetScalarCopy(instanceCache, includeStandardProperties, refDepth - 1, childDepth, dst)) : null;
            return returnObj;
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public OdagRequest GetFullCopy()
        {
            // Unlike GetScalarCopy, this copies every property, including ID, the audit fields and
            // Privileges. It assigns the four references as the same instances rather than copies,
            // so a change made through a reference on the copy is also seen by the original.
            return new OdagRequest
            { 
                ID = this.ID,
                CreatedDate = this.CreatedDate,
                ModifiedDate = this.ModifiedDate,
                ModifiedByUserName = this.ModifiedByUserName,
				Owner = this.Owner,
                CreatedByAnonymousUser = this.CreatedByAnonymousUser,
				Link = this.Link,
                SelectionAppId = this.SelectionAppId,
                SelectionAppOrigName = this.SelectionAppOrigName,
                Sheetname = this.Sheetname,
                ClientContextHandle = this.ClientContextHandle,
                TargetSheet = this.TargetSheet,
                GeneratedAppOrigName = this.GeneratedAppOrigName,
				GeneratedApp = this.GeneratedApp,
				EngineGroup = this.EngineGroup,
                ParentRequestId = this.ParentRequestId,
                OdagRequestKind = this.OdagRequestKind,
                OdagRequestState = this.OdagRequestState,
                Engine = this.Engine,
                StartedAt = this.StartedAt,
                FinishedAt = this.FinishedAt,
                OdagRequestLoadStatus = this.OdagRequestLoadStatus,
                TimeToLive = this.TimeToLive,
                PurgeAfter = this.PurgeAfter,
                CurRowEstExpr = this.CurRowEstExpr,
                CurRowEstLowBound = this.CurRowEstLowBound,
                CurRowEstHighBound = this.CurRowEstHighBound,
                ActualRowEst = this.ActualRowEst,
                BindingState = this.BindingState,
                BindingStateHash = this.BindingStateHash,
                SelectionState = this.SelectionState,
                SelectionStateHash = this.SelectionStateHash,
                Messages = this.Messages,
                Privileges = this.Privileges
			};
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public OdagRequest ToImmutable(ICachedEntity cache, bool includeNavigational = true)
        {
            // An object that is already immutable is returned itself, so the cache argument is
            // ignored for it.
            if(this.innerObj.Immutable)
               return this;
            
            // A cache must come from the argument or already be attached; the argument takes
            // precedence when both exist.
            if(cache == null && this._cache == null)
                throw InMemoryMissingCacheObjectException("OdagRequest");
            
            // The object initializer runs after the parameterless constructor. It discards the
            // default inner object the constructor built and replaces it with an empty one that
            // carries only the chosen cache.
            var immutableObj = new OdagRequest
            {
                innerObj = new InnerOdagRequest{_cache = cache != null ? cache : this._cache}
            };
            
            // ID goes through its public setter, which writes in place only because the new inner
            // object is not yet immutable; every later field is written straight to the inner
            // object.
            immutableObj.ID = ID;
            immutableObj.CreatedDate = CreatedDate;
            immutableObj.ModifiedDate = ModifiedDate;
            immutableObj.ModifiedByUserName = ModifiedByUserName;
            // After the early return above, this object's inner object is mutable, so the ID is
            // read from the loaded Owner, and a null Owner leaves OwnerId unset. The immutable
            // copy receives only the reference IDs, never the referenced objects.
            if(!this.innerObj.Immutable)
            {
                if(Owner != null)
                    immutableObj.innerObj.OwnerId = Owner.ID;
            }
            else
            {
                immutableObj.innerObj.OwnerId = this.innerObj.OwnerId;
            }
            immutableObj.innerObj.CreatedByAnonymousUser = CreatedByAnonymousUser;
            if(!this.innerObj.Immutable)
            {
                if(Link != null)
                    immutableObj.innerObj.LinkId = Link.ID;
            }
            else
            {
                immutableObj.innerObj.LinkId = this.innerObj.LinkId;
            }
            immutableObj.innerObj.SelectionAppId = SelectionAppId;
            immutableObj.innerObj.SelectionAppOrigName = SelectionAppOrigName;
            immutableObj.innerObj.Sheetname = Sheetname;
            immutableObj.innerObj.ClientContextHandle = ClientContextHandle;
            immutableObj.innerObj.TargetSheet = TargetSheet;
            immutableObj.innerObj.GeneratedAppOrigName = GeneratedAppOrigName;
            if(!this.innerObj.Immutable)
            {
                if(GeneratedApp != null)
                    immutableObj.innerObj.GeneratedAppId = GeneratedApp.ID;
            }
            else
            {
                immutableObj.innerObj.GeneratedAppId = this.innerObj.GeneratedAppId;
            }
            if(!this.innerObj.Immutable)
            {
                if(EngineGroup != null)
                    immutableObj.innerObj.EngineGroupId = EngineGroup.ID;
            }
            else
            {
                immutableObj.innerObj.EngineGroupId = this.innerObj.EngineGroupId;
            }
            immutableObj.innerObj.ParentRequestId = ParentRequestId;
            immutableObj.innerObj.OdagRequestKind = OdagRequestKind;
            immutableObj.innerObj.OdagRequestState = OdagRequestState;
            immutableObj.innerObj.Engine = Engine;
            immutableObj.innerObj.StartedAt = StartedAt;
            immutableObj.innerObj.FinishedAt = FinishedAt;
            immutableObj.innerObj.OdagRequestLoadStatus = OdagRequestLoadStatus;
            immutableObj.innerObj.TimeToLive = TimeToLive;
            immutableObj.innerObj.PurgeAfter = PurgeAfter;
            immutableObj.innerObj.CurRowEstExpr = CurRowEstExpr;
            immutableObj.innerObj.CurRowEstLowBound = CurRowEstLowBound;
            immutableObj.innerObj.CurRowEstHighBound = CurRowEstHighBound;
            immutableObj.innerObj.ActualRowEst = ActualRowEst;
            immutableObj.innerObj.BindingState = BindingState;
            immutableObj.innerObj.BindingStateHash = BindingStateHash;
            immutableObj.innerObj.SelectionState = SelectionState;
            immutableObj.innerObj.SelectionStateHash = SelectionStateHash;
            immutableObj.innerObj.Messages = Messages;
            // Set only after every field is written; setting it earlier would make the ID setter
            // swap in a mutable copy. From here on, any setter on the returned object replaces its
            // inner object rather than changing it.
            immutableObj.innerObj.Immutable = true;
            return immutableObj;
            
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public OdagRequest ToMutable()
        {
            // A mutable object is returned itself, not a copy, so the caller may receive the same
            // instance.
            if(!this.innerObj.Immutable)
               return this;
            
            // The new wrapper takes the mutable inner object returned by innerObj.ToMutable, and
            // this immutable object keeps its own. As in ToImmutable, the initializer discards the
            // constructor's default inner object.
            return new OdagRequest
            {
                innerObj = innerObj.ToMutable()
            };
        }
        #endregion
		
        #region Immutable Cacheable stuff
		
        /// <summary>
        /// Generated Method.
        /// </summary>
        public OdagRequest GetCopyFromCache()
        {
         // The new wrapper shares this inner object rather than copying it. If that inner object
         // is immutable, a setter on either wrapper swaps in its own mutable copy and the other
         // wrapper is unaffected. If it is mutable, a write through one wrapper is seen through
         // the other.
         return new OdagRequest{innerObj = this.innerObj};
        }
		
        /// <summary>
        /// Generated Method.
        /// </summary>
        public void CopyNavigationalProperties(object source)
        {
            // A null source is ignored. Any other object is cast to OdagRequest, which throws
            // InvalidCastException for other types, and nothing further is copied.
            if(source == null)
                return;
            var instance = (OdagRequest)source;
        }
		
        /// <summary>
        /// Generated Method.
        /// </summary>
        public void SyncRelatedCache(SyncActionType syncActionType)
        {
            // Only checks preconditions: the object must be immutable and must have a cache, or a
            // plain Exception is thrown. When both hold, the method returns without further work
            // for this type.
            if(!this.innerObj.Immutable)
                throw new Exception("Invalid operation. SyncRelatedCache for OdagRequest is only for cached objects.");
        
            if(_cache == null)
                throw new Exception("Object not in cache.");
        }
		
        /// <summary>
        /// Generated Method.
        /// </summary>
        public void CacheChildRelation(object entityObject, ICachedEntity cache, SyncActionType syncActionType, object dbObject)
        {
        }
        #endregion
        #region IEquatable & IProcessable implementation
		
        /// <summary>
        /// Generated Method.
        /// </summary>
        public override System.Guid GetRelatedObjectID(string propertyName)
        {
            // Names are matched case-sensitively, unlike SetSingleChildOrRef below. A null name
            // matches no case and falls through to Guid.Empty.
            switch(propertyName)
            {
                case "Owner":
                {
                    if(Owner != null)
                        return Owner.ID;
                    break;
                }
                case "Link":
                {
                    if(Link != null)
                        return Link.ID;
                    break;
                }
                case "GeneratedApp":
                {
                    if(GeneratedApp != null)
                        return GeneratedApp.ID;
                    break;
                }
                case "EngineGroup":
                {
                    if(EngineGroup != null)
                        return EngineGroup.ID;
                    break;
                }
            }
            // Returned both for an unknown name and for a known reference that is null, so callers
            // cannot tell those two cases apart.
            return System.Guid.Empty;
        }
        /// <summary>
        /// Generated Method.
        /// </summary>
        public override System.Collections.Generic.List<System.Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            // Builds one (type, ID) pair for each non-null reference among Owner, Link and
            // EngineGroup; GeneratedApp is never included. For example, an object with only Owner
            // and EngineGroup set yields two entries, User then OdagEngineGroup.
            var relatedEntityTuples = new List<System.Tuple<Type, Guid>>();
            if(this.Owner != null)
                relatedEntityTuples.Add(new Tuple<Type, Guid>(typeof(User), this.Owner.ID));
            if(this.Link != null)
                relatedEntityTuples.Add(new Tuple<Type, Guid>(typeof(OdagLink), this.Link.ID));
            if(this.EngineGroup != null)
                relatedEntityTuples.Add(new Tuple<Type, Guid>(typeof(OdagEngineGroup), this.EngineGroup.ID));
            return relatedEntityTuples;
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, string> GetPropertyValues()
        {
            // Keys are the property names, with the references keyed as "Owner.ID" and so on. Each
            // key is a distinct constant, so Dictionary.Add cannot meet a duplicate. The three
            // enum properties have no entry.
            Dictionary<string, string> properties = new Dictionary<string, string>();
            properties.Add("ID", this.ID.ToString());
            // Dates use the custom pattern yyyyMMddTHHmmss.ffffff, in which T is copied as a
            // literal. The result is eight date digits, T, six time digits, a dot and six
            // fractional-second digits, with no time-zone part.
            properties.Add("CreatedDate", this.CreatedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("ModifiedDate", this.ModifiedDate.ToString("yyyyMMddTHHmmss.ffffff"));
            // Null strings are written as empty strings, so a null value and an empty value
            // produce the same entry.
            properties.Add("ModifiedByUserName", this.ModifiedByUserName ?? string.Empty);
            properties.Add("CreatedByAnonymousUser", this.CreatedByAnonymousUser ?? string.Empty);
            properties.Add("SelectionAppId", this.SelectionAppId ?? string.Empty);
            properties.Add("SelectionAppOrigName", this.SelectionAppOrigName ?? string.Empty);
            properties.Add("Sheetname", this.Sheetname ?? string.Empty);
            properties.Add("ClientContextHandle", this.ClientContextHandle ?? string.Empty);
            properties.Add("TargetSheet", this.TargetSheet ?? string.Empty);
            properties.Add("GeneratedAppOrigName", this.GeneratedAppOrigName ?? string.Empty);
            properties.Add("ParentRequestId", this.ParentRequestId ?? string.Empty);
            properties.Add("Engine", this.Engine ?? string.Empty);
            properties.Add("StartedAt", this.StartedAt.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("FinishedAt", this.FinishedAt.ToString("yyyyMMddTHHmmss.ffffff"));
            // Numbers use the parameterless ToString, which formats with the current culture.
            properties.Add("TimeToLive", this.TimeToLive.ToString());
            properties.Add("PurgeAfter", this.PurgeAfter.ToString("yyyyMMddTHHmmss.ffffff"));
            properties.Add("CurRowEstExpr", this.CurRowEstExpr ?? string.Empty);
            properties.Add("CurRowEstLowBound", this.CurRowEstLowBound.ToString());
            properties.Add("CurRowEstHighBound", this.CurRowEstHighBound.ToString());
            properties.Add("ActualRowEst", this.ActualRowEst.ToString());
            properties.Add("BindingState", this.BindingState ?? string.Empty);
            properties.Add("BindingStateHash", this.BindingStateHash.ToString());
            properties.Add("SelectionState", this.SelectionState ?? string.Empty);
            properties.Add("SelectionStateHash", this.SelectionStateHash.ToString());
            properties.Add("Messages", this.Messages ?? string.Empty);
            // A null reference gives an empty string; a set reference gives its ID in
            // Guid.ToString's default format.
            properties.Add("Owner.ID", this.Owner != null ? this.Owner.ID.ToString() : string.Empty);
            properties.Add("Link.ID", this.Link != null ? this.Link.ID.ToString() : string.Empty);
            properties.Add("GeneratedApp.ID", this.GeneratedApp != null ? this.GeneratedApp.ID.ToString() : string.Empty);
            properties.Add("EngineGroup.ID", this.EngineGroup != null ? this.EngineGroup.ID.ToString() : string.Empty);
            return properties;
        }

        /// <summary>
        /// Generated Method.
        /// </summary>
        public override Guid GetSingleReferenceID(string referenceName)
        {
            // Same lookup as GetRelatedObjectID, but written with Equals on referenceName, so a
            // null name throws NullReferenceException here instead of returning Guid.Empty.
            if(referenceName.Equals("Owner") && Owner != null)
                return Owner.ID;
            if(referenceName.Equals("Link") && Link != null)
                return Link.ID;
            if(referenceName.Equals("GeneratedApp") && GeneratedApp != null)
                return GeneratedApp.ID;
            if(referenceName.Equals("EngineGroup") && EngineGroup != null)
                return EngineGroup.ID;
            return Guid.Empty;
        }
        #endregion
		
        #region Other overrides

        /// <summary>
        /// Generated Method.
        /// </summary>
        public override void Init( bool initOptional )  
        {}

        /// <summary>
        /// Generated Method.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Anything that is not an OdagRequest, including null, fails the as-cast and leads to
            // false.
            var other = obj as OdagRequest;
            
            // Fields not listed below, such as ID and the audit fields, affect the result only if
            // base.Equals compares them. The four references are not compared anywhere in this
            // method.
            if(other != null && base.Equals(other))
            {
                // Strings use string.Equals, which is ordinal and case-sensitive, and value fields
                // use their own Equals. Two objects that differ only in BindingStateHash are
                // therefore unequal.
                return
                    (this.CreatedByAnonymousUser == null ? other.CreatedByAnonymousUser == null : this.CreatedByAnonymousUser.Equals(other.CreatedByAnonymousUser))
                    && (this.SelectionAppId == null ? other.SelectionAppId == null : this.SelectionAppId.Equals(other.SelectionAppId))
                    && (this.SelectionAppOrigName == null ? other.SelectionAppOrigName == null : this.SelectionAppOrigName.Equals(other.SelectionAppOrigName))
                    && (this.Sheetname == null ? other.Sheetname == null : this.Sheetname.Equals(other.Sheetname))
                    && (this.ClientContextHandle == null ? other.ClientContextHandle == null : this.ClientContextHandle.Equals(other.ClientContextHandle))
                    && (this.TargetSheet == null ? other.TargetSheet == null : this.TargetSheet.Equals(other.TargetSheet))
                    && (this.GeneratedAppOrigName == null ? other.GeneratedAppOrigName == null : this.GeneratedAppOrigName.Equals(other.GeneratedAppOrigName))
                    && (this.ParentRequestId == null ? other.ParentRequestId == null : this.ParentRequestId.Equals(other.ParentRequestId))
                    && this.OdagRequestKind.Equals(other.OdagRequestKind)
                    && this.OdagRequestState.Equals(other.OdagRequestState)
                    && (this.Engine == null ? other.Engine == null : this.Engine.Equals(other.Engine))
                    && this.StartedAt.Equals(other.StartedAt)
                    && this.FinishedAt.Equals(other.FinishedAt)
                    && this.OdagRequestLoadStatus.Equals(other.OdagRequestLoadStatus)
                    && this.TimeToLive.Equals(other.TimeToLive)
                    && this.PurgeAfter.Equals(other.PurgeAfter)
                    && (this.CurRowEstExpr == null ? other.CurRowEstExpr == null : this.CurRowEstExpr.Equals(other.CurRowEstExpr))
                    && this.CurRowEstLowBound.Equals(other.CurRowEstLowBound)
                    && this.CurRowEstHighBound.Equals(other.CurRowEstHighBound)
                    && this.ActualRowEst.Equals(other.ActualRowEst)
                    && (this.BindingState == null ? other.BindingState == null : this.BindingState.Equals(other.BindingState))
                    && this.BindingStateHash.Equals(other.BindingStateHash)
                    && (this.SelectionState == null ? other.SelectionState == null : this.SelectionState.Equals(other.SelectionState))
                    && this.SelectionStateHash.Equals(other.SelectionStateHash)
                    && (this.Messages == null ? other.Messages == null : this.Messages.Equals(other.Messages));
            }
            return false;
        }
	
        /// <summary>
        /// Generated Method.
        /// </summary>
        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so each field's hash is multiplied by 397 and
            // the products are XORed onto base.GetHashCode, with null strings contributing 0. It
            // covers the same fields as Equals, so equal objects get equal hashes provided the
            // base methods agree with each other.
            return base.GetHashCode()
                ^ (CreatedByAnonymousUser != null ? CreatedByAnonymousUser.GetHashCode() : 0) * 397
                ^ (SelectionAppId != null ? SelectionAppId.GetHashCode() : 0) * 397
                ^ (SelectionAppOrigName != null ? SelectionAppOrigName.GetHashCode() : 0) * 397
                ^ (Sheetname != null ? Sheetname.GetHashCode() : 0) * 397
                ^ (ClientContextHandle != null ? ClientContextHandle.GetHashCode() : 0) * 397
                ^ (TargetSheet != null ? TargetSheet.GetHashCode() : 0) * 397
                ^ (GeneratedAppOrigName != null ? GeneratedAppOrigName.GetHashCode() : 0) * 397
                ^ (ParentRequestId != null ? ParentRequestId.GetHashCode() : 0) * 397
                ^ OdagRequestKind.GetHashCode() * 397
                ^ OdagRequestState.GetHashCode() * 397
                ^ (Engine != null ? Engine.GetHashCode() : 0) * 397
                ^ StartedAt.GetHashCode() * 397
                ^ FinishedAt.GetHashCode() * 397
                ^ OdagRequestLoadStatus.GetHashCode() * 397
                ^ TimeToLive.GetHashCode() * 397
                ^ PurgeAfter.GetHashCode() * 397
                ^ (CurRowEstExpr != null ? CurRowEstExpr.GetHashCode() : 0) * 397
                ^ CurRowEstLowBound.GetHashCode() * 397
                ^ CurRowEstHighBound.GetHashCode() * 397
                ^ ActualRowEst.GetHashCode() * 397
                ^ (BindingState != null ? BindingState.GetHashCode() : 0) * 397
                ^ BindingStateHash.GetHashCode() * 397
                ^ (SelectionState != null ? SelectionState.GetHashCode() : 0) * 397
                ^ SelectionStateHash.GetHashCode() * 397
                ^ (Messages != null ? Messages.GetHashCode() : 0) * 397;
        }
	
		/// <summary>
        /// Generated Method.
        /// </summary>		
        public bool Validate(IValidator<OdagRequest> validator, ValidatorPersistenceOperation operation, out IEnumerable<IBrokenRule> brokenRules)
        {
            // A null validator is rejected with ArgumentNullException before anything else runs.
            if(validator == null)
                throw new ArgumentNullException("validator");
			
            // The result and the broken rules come entirely from the validator; this method adds
            // no rules of its own.
            return validator.IsValid(this, operation, out brokenRules);
        }

        /// <summary>
        /// Generated Method.
        /// Call the Model specific Identify when overriding.
        /// </summary>
        public override void Identify()
        {
            // Adds nothing to the base behaviour; any model-specific identification would go
            // before or after this call.
            base.Identify();
        }
	
        /// <summary>
        /// Generated Method.
        /// Call the Model specific ModifyDate when overriding.
        /// </summary>
        public override void ModifyDate(DateTime modifyDate, ModifyDateFlag modifyDateFlag = ModifyDateFlag.ModifiedDate)
        {
            // The flag is passed through unchanged, and the base class decides which date fields
            // change.
            base.ModifyDate(modifyDate, modifyDateFlag);
        }

        /// <summary>
        /// Generated Method.
        /// Call the Model specific ModifyUserName when overriding.
        /// </summary>
        public override void ModifyUserName(string modifiedByUserName)
        {
            base.ModifyUserName(modifiedByUserName);
        }
        #endregion

        #region IRebuildableEntity Members
		
        /// <summary>
        /// Generated Helper Method.
        ///
        /// This method is used by the Snapshot logic to fill in the 
        /// references without replacing the objects.
        ///
        /// For now it works only for direct references, 1 level deep.
        /// </summary>
        void IRebuildableEntity.SetSingleChildOrRef(string propertyName, object singleChildOrRef)
        {
            // Names are lower-cased with the invariant culture, so "Owner", "owner" and "OWNER"
            // all match. A null name throws NullReferenceException.
            switch(propertyName.ToLower(CultureInfo.InvariantCulture))
            {
                case "owner":
                    // The value goes through the public setter, so an immutable inner object is
                    // first swapped for a mutable one. A null value passes the cast and clears the
                    // reference; an object of another type throws InvalidCastException.
                    this.Owner = (User)singleChildOrRef;
                    break;
                case "link":
                    this.Link = (OdagLink)singleChildOrRef;
                    break;
                case "generatedapp":
                    this.GeneratedApp = (App)singleChildOrRef;
                    break;
                case "enginegroup":
                    this.EngineGroup = (OdagEngineGroup)singleChildOrRef;
                    break;
                
                // Unknown names are ignored without error, so a misspelled property name leaves
                // the object unchanged.
                default:
                    return;
            }
			
        }
        #endregion
    }
}
