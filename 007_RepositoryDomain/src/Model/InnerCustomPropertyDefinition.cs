/*
 * Holds one custom property definition (name, value type, choice list, object-type list and
 * description) together with the values that use it, in one of two modes set by the Immutable
 * flag. While Immutable is false, every property reads and writes its own backing field. Once it
 * is true, each setter throws the exception built by InMemorySetException, and
 * CustomPropertyValues is rebuilt on every read by looking up CustomPropertyValuesIds in _cache.
 * Choice values and object types are each kept as one string joined with ":,:" and exposed both
 * raw and as arrays. ToMutable returns an editable instance by copying each property into a fresh
 * object whose flag is false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework;
using Repository.Domain.Model.Interfaces;

namespace Repository.Domain.Model
{    
    /// <summary>
    /// Custom property definition
    /// </summary>
    [KnownType(typeof(AppContentQuota))]
    [KnownType(typeof(Extension))]
    [KnownType(typeof(User))]
    [KnownType(typeof(WebExtensionLibrary))]
    [KnownType(typeof(ServerNodeConfiguration))]
    [KnownType(typeof(Stream))]
    [KnownType(typeof(AnalyticConnection))]
    [KnownType(typeof(App))]
    [KnownType(typeof(AppObject))]
    [KnownType(typeof(SchedulerService))]
    [KnownType(typeof(UserSyncTask))]
    [KnownType(typeof(ReloadTask))]
    [KnownType(typeof(ExternalProgramTask))]
    [KnownType(typeof(DataConnection))]
    [KnownType(typeof(Widget))]
    [KnownType(typeof(Tag))]
    [KnownType(typeof(SystemRule))]
    [KnownType(typeof(ContentLibrary))]
    [KnownType(typeof(CustomPropertyDefinition))]
    [KnownType(typeof(CustomPropertyValue))]
    [KnownType(typeof(EngineService))]
    [KnownType(typeof(License))]
    [KnownType(typeof(PrintingService))]
    [KnownType(typeof(ProxyService))]
    [KnownType(typeof(RepositoryService))]
    [KnownType(typeof(SharedContent))]
    [KnownType(typeof(StaticContentReference))]
    [KnownType(typeof(SystemNotification))]
    [KnownType(typeof(VirtualProxyConfig))]
    public class InnerCustomPropertyDefinition : AbstractRepositoryRootObject    
    {
        
        /// <summary>
        /// Selects the mode for every accessor below: false means plain field access, true means
        /// setters throw and CustomPropertyValues comes from _cache. Setting it to true before the
        /// other setters have run would make those setters throw, so it has to come after them
        /// whenever an instance is filled in and then frozen.
        /// </summary>
        public bool Immutable;
        
        /// <summary>
        /// Used to look up CustomPropertyValue entities only when Immutable is true; ToMutable
        /// hands the same reference on to the copy.
        /// </summary>
        public ICachedEntity _cache;
        
        public Guid _id;
        
        public DateTime _createdDate;
        
        public DateTime _modifiedDate;
        
        public String _modifiedByUserName;
        
        public String _name;
        
        public String _valueType;
        
        /// <summary>
        /// Private storage for the choice list as one string with entries separated by ":,:";
        /// ChoiceValuesString exposes it raw and ChoiceValues splits or joins it.
        /// </summary>
        private String _choiceValues;
        
        /// <summary>
        /// Private storage for the object-type list, joined with ":,:" in the same way as
        /// _choiceValues.
        /// </summary>
        private String _objectTypes;
        
        public String _description;
        
        /// <summary>
        /// The value list returned in mutable mode; immutable reads ignore it and resolve
        /// CustomPropertyValuesIds through _cache instead.
        /// </summary>
        public List<CustomPropertyValue> _CustomPropertyValues;
        
        /// <summary>
        /// Ids that the immutable CustomPropertyValues getter resolves through _cache; the list
        /// also serves as the lock object for that read and for the add and delete helpers. It must
        /// be assigned before any of those run, because locking a null reference throws
        /// ArgumentNullException. The constructor does not set it, and ToMutable does not copy it.
        /// </summary>
        public IList<Guid> CustomPropertyValuesIds;
        
        
        /// <summary>
        /// id
        /// </summary>
        [IgnoreDataMember()]
        public override Guid ID
        {
            get
            {
                return this._id;
            }
            set
            {
                // Every setter in this class starts with this check, so a write through a property
                // fails on an immutable instance and leaves the old value in place; ToMutable is
                // the way to get an editable copy.
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "id");           
                }
                this._id = value;
            }
        }
        
        /// <summary>
        /// createdDate
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime CreatedDate
        {
            get
            {
                return this._createdDate;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "createdDate");           
                }
                this._createdDate = value;
            }
        } 
              
        /// <summary>
        /// modifiedDate
        /// </summary>
        [IgnoreDataMember()]
        public override DateTime ModifiedDate
        {
            get
            {
                return this._modifiedDate;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "modifiedDate");           
                }
                this._modifiedDate = value;
            }
        } 
              
        /// <summary>
        /// modifiedByUserName
        /// </summary>
        [ReadOnly(true)]
        [IgnoreDataMember()]
        public override String ModifiedByUserName
        {
            get
            {
                return this._modifiedByUserName;
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "modifiedByUserName");           
                }
                this._modifiedByUserName = value;
            }
        } 
              
        /// <summary>
        /// name
        /// </summary>
        [KeyAttribute()]
        [RegularExpressionAttribute(@"^([^/\\\[\]\{\}\(\)\*\+\?\.\$\|\^]|_)+$")]
        [MaxLengthAttribute(32)]
        [DataMember(Order=0)]
        [IgnoreDataMember()]
        public virtual String Name
        {
            // The attributes on Name require one or more characters, none of them from / \ [ ] { }
            // ( ) * + ? . $ | ^, and at most 32 characters in all. For example, "Region_1"
            // matches, while "a.b" and the empty string do not.
            get
            {
                if (this.Immutable)
                {                    
                    return this._name;           
                }
                else
                {
                    return this._name;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "name");           
                }
                this._name = value;
            }
        }
        
        
        /// <summary>
        /// valueType
        /// </summary>
        [DefaultValueAttribute("Text")]
        [DataMember(Order=1)]
        [IgnoreDataMember()]
        public virtual String ValueType
        {
            // The declared default "Text" is the same value the constructor stores, so a new
            // instance reports Text until a setter changes it.
            get
            {
                if (this.Immutable)
                {                    
                    return this._valueType;           
                }
                else
                {
                    return this._valueType;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "valueType");           
                }
                this._valueType = value;
            }
        }
        /// <summary>
        /// Raw view of the joined choice string, with no splitting or joining; it writes the same
        /// field as ChoiceValues, which is why both pass "choiceValues" to InMemorySetException.
        /// </summary>
        public String ChoiceValuesString
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._choiceValues;           
                }
                else
                {
                    return this._choiceValues;
                }
            }            
            set            
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "choiceValues");           
                }
                this._choiceValues = value;
            }            
        }
        
        
        /// <summary>
        /// choiceValues
        /// </summary>
        [DataMember(Order=2)]
        [IgnoreDataMember(), NotMapped()]
        public virtual String[] ChoiceValues
        {
            get
            {
                if (this.Immutable)
                {                    
                    // Splitting on ":,:" with RemoveEmptyEntries drops empty pieces. "Red:,:Green"
                    // yields ["Red", "Green"], "Red:,::,:Green" yields the same two items, and the
                    // empty string set by the constructor yields an empty array. A new array is
                    // built on every read, so changing it does not change the stored string.
                    return this._choiceValues.Split(new String[]{":,:"}, StringSplitOptions.RemoveEmptyEntries).ToArray();           
                }
                else
                {
                    return this._choiceValues.Split(new String[]{":,:"}, StringSplitOptions.RemoveEmptyEntries).ToArray();
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "choiceValues");           
                }
                // Join places ":,:" between items, so ["Red", "Green"] is stored as "Red:,:Green".
                // An empty item disappears on the next read, and an item that itself contains
                // ":,:" comes back as separate entries.
                this._choiceValues =  string.Join(":,:", value);
            }
        }
        /// <summary>
        /// Raw view of the joined object-type string, paired with ObjectTypes the same way
        /// ChoiceValuesString is paired with ChoiceValues.
        /// </summary>
        public String ObjectTypesString
        {
            get
            {
                if (this.Immutable)
                {                    
                    return this._objectTypes;           
                }
                else
                {
                    return this._objectTypes;
                }
            }            
            set            
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "objectTypes");           
                }
                this._objectTypes = value;
            }            
        }
        
        
        /// <summary>
        /// objectTypes
        /// </summary>
        [DefaultValueAttribute(@":,:")]
        [DataMember(Order=3)]
        [IgnoreDataMember(), NotMapped()]
        public virtual String[] ObjectTypes
        {
            // The declared default ":,:" is only the separator; splitting it with
            // RemoveEmptyEntries gives an empty array, the same result as the empty string the
            // constructor stores.
            get
            {
                if (this.Immutable)
                {                    
                    return this._objectTypes.Split(new String[]{":,:"}, StringSplitOptions.RemoveEmptyEntries).ToArray();           
                }
                else
                {
                    return this._objectTypes.Split(new String[]{":,:"}, StringSplitOptions.RemoveEmptyEntries).ToArray();
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "objectTypes");           
                }
                this._objectTypes =  string.Join(":,:", value);
            }
        }
        
        
        /// <summary>
        /// description
        /// </summary>
        [MaxLengthAttribute(1024)]
        [DataMember(Order=4)]
        [IgnoreDataMember()]
        public virtual String Description
        {
            // The setter stores any value as given; the 1024-character limit is expressed only by
            // the MaxLength attribute above.
            get
            {
                if (this.Immutable)
                {                    
                    return this._description;           
                }
                else
                {
                    return this._description;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "description");           
                }
                this._description = value;
            }
        }
        
        
        /// <summary>
        /// CustomPropertyValues
        /// </summary>
        [ReadOnly(true)]
        [DataMember(Order=5)]
        [IgnoreDataMember()]
        public virtual List<CustomPropertyValue> CustomPropertyValues
        {
            get
            {
                List<CustomPropertyValue> entities;
                if (this.Immutable)
                {             
                    // The lock keeps this lookup from overlapping CustomPropertyValuesIdsAddId or
                    // CustomPropertyValuesIdsDeleteId on the same instance. Each read asks _cache
                    // again, so the result reflects the ids held at the moment of the call.
                    lock (this.CustomPropertyValuesIds)
                    {
                        
                        
                        entities = this._cache.Get<CustomPropertyValue>(this.CustomPropertyValuesIds);
                    }
                    return entities;           
                }
                else
                {
                    // In mutable mode the stored list itself is returned, so a caller that adds to
                    // it changes this instance directly.
                    return this._CustomPropertyValues;
                }
            }
            set
            {
                if (this.Immutable)
                {                    
                    throw this.InMemorySetException("CustomPropertyDefinition", "CustomPropertyValues");           
                }
                this._CustomPropertyValues = value;
            }
        }
        
        /// <summary>
        /// Adds the id only if it is absent, so adding the same Guid twice leaves a single entry.
        /// The check and the add run under one lock, so two threads cannot both pass the check for
        /// the same id.
        /// </summary>
        public void CustomPropertyValuesIdsAddId(Guid id)
        {
            lock (this.CustomPropertyValuesIds)
            {
                if (!this.CustomPropertyValuesIds.Contains(id))
                {
                    this.CustomPropertyValuesIds.Add(id);   
                }
            }
        }
        
        /// <summary>
        /// An id that is not in the list leaves the list unchanged; the check and the removal run
        /// under the same lock as the add helper and the immutable read.
        /// </summary>
        public void CustomPropertyValuesIdsDeleteId(Guid id)
        {
            lock (this.CustomPropertyValuesIds)
            {
                if (this.CustomPropertyValuesIds.Contains(id))
                {
                    this.CustomPropertyValuesIds.Remove(id);
                }
            }
        }
        
        
        public InnerCustomPropertyDefinition()
        {
            // A new instance starts mutable with empty strings rather than nulls for its text
            // fields, with ValueType set to Text and both dates set to
            // DateTimeUtilities.SQLMinValue. string.Join over an empty array gives the empty
            // string, so ChoiceValues and ObjectTypes first read as empty arrays.
            this._id = default(Guid);
            this._createdDate = DateTimeUtilities.SQLMinValue;
            this._modifiedDate = DateTimeUtilities.SQLMinValue;
            this._modifiedByUserName = "";
            this._name = "";
            this._valueType = "Text";
            this._choiceValues = string.Join(":,:", new string[0]);
            this._objectTypes = string.Join(":,:", new string[0]);
            this._description = "";            
        }

        public InnerCustomPropertyDefinition ToMutable()
        {
            // An instance that is already mutable is returned as is, not copied, so the caller
            // goes on editing the same object.
            if (!this.Immutable)
            {
                return this;
            }
            // The copy reads each property through this immutable instance: CustomPropertyValues
            // comes from _cache by id, and both lists pass through split and join, which drops
            // empty entries. The cached value list is assigned as returned, without converting its
            // items. The new object is already mutable from its constructor, so the setters in the
            // initializer succeed; Immutable = false comes last.
            return new InnerCustomPropertyDefinition() { _cache = this._cache, ID = this.ID, CreatedDate = this.CreatedDate, ModifiedDate = this.ModifiedDate, ModifiedByUserName = this.ModifiedByUserName, Name = this.Name, ValueType = this.ValueType, ChoiceValues = this.ChoiceValues, ObjectTypes = this.ObjectTypes, Description = this.Description, CustomPropertyValues = this.CustomPropertyValues, Privileges = this.Privileges, Immutable = false };
        }    

        #region IPropertyValues

        /// <summary>
        /// Returns Guid.Empty for every property name, so no property of a definition reports a
        /// related object id.
        /// </summary>
        public override Guid GetRelatedObjectID(string propertyName)
        {
            return Guid.Empty;
        }

        /// <summary>
        /// Returns a new empty list on each call, so no entity is reported as security-related to a
        /// definition.
        /// </summary>
        public override List<Tuple<Type, Guid>> GetSecurityRelatedEntities()
        {
            return new List<Tuple<Type, Guid>>();
        }
        #endregion


    }
}
