/*
 * Holds the change-tracking state of one entity, and data contracts serialize it along with the
 * entity: the object's state, the first original value of each changed property, extended
 * properties, and the objects added to or removed from each collection property. A write to State
 * is accepted only while deserializing or while tracking is enabled, and each accepted write
 * raises ObjectStateChanging before the new state is stored, so the owner can react first. The
 * internal Record methods are called from entity setters and fixup code, and they do nothing until
 * tracking is enabled. AcceptChanges empties the change lists, stores Unchanged and switches
 * tracking on. The dictionary and list subclasses set the element and key names these collections
 * get when serialized.
 */
namespace PelsaLin.NRatings.RRDomain
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(IsReference = true)]
    public class ObjectChangeTracker
    {
        #region Private Fields
        /// <summary>
        /// True only between the OnDeserializing and OnDeserialized callbacks, so the serializer
        /// can restore State even while tracking is off.
        /// </summary>
        private bool _isDeserializing;
        private bool _changeTrackingEnabled;
        /// <summary>
        /// A new tracker starts as Added, and RecordOriginalValue ignores Added objects, so no
        /// original values are kept until the state changes.
        /// </summary>
        private ObjectState _objectState = ObjectState.Added;
        private ObjectsAddedToCollectionProperties _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
        private ObjectsRemovedFromCollectionProperties _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
        private OriginalValuesDictionary _originalValues;
        private ExtendedPropertiesDictionary _extendedProperties;
        #endregion

        #region Events
        public event EventHandler<ObjectStateChangingEventArgs> ObjectStateChanging;
        #endregion

        #region Event Invocators
        protected virtual void OnObjectStateChanging(ObjectState newState)
        {
            if (ObjectStateChanging != null)
                ObjectStateChanging(this, new ObjectStateChangingEventArgs { NewState = newState });
        }
        #endregion

        #region Public Properties
        [DataMember]
        public ObjectState State
        {
            get
            {
                return _objectState;
            }
            set
            {
                // When neither flag is set, the assignment is silently dropped; for example, a
                // fresh tracker with tracking off stays Added and raises no event.
                if (_isDeserializing || _changeTrackingEnabled)
                {
                    OnObjectStateChanging(value);
                    _objectState = value;
                }
            }
        }

        public bool ChangeTrackingEnabled
        {
            get
            {
                return _changeTrackingEnabled;
            }
            set
            {
                _changeTrackingEnabled = value;
            }
        }

        /// <summary>
        /// The collection getters recreate their field when it is null, so callers never receive
        /// null, even after deserialization, where field initializers are not run.
        /// </summary>
        [DataMember]
        public ObjectsRemovedFromCollectionProperties ObjectsRemovedFromCollectionProperties
        {
            get
            {
                if (_objectsRemovedFromCollections == null)
                    _objectsRemovedFromCollections = new ObjectsRemovedFromCollectionProperties();
                return _objectsRemovedFromCollections;
            }
        }

        [DataMember]
        public OriginalValuesDictionary OriginalValues
        {
            get
            {
                if (_originalValues == null)
                    _originalValues = new OriginalValuesDictionary();
                return _originalValues;
            }            
        }

        [DataMember]
        public ExtendedPropertiesDictionary ExtendedProperties
        {
            get
            {
                if (_extendedProperties == null)
                    _extendedProperties = new ExtendedPropertiesDictionary();
                return _extendedProperties;
            }            
        }

        [DataMember]
        public ObjectsAddedToCollectionProperties ObjectsAddedToCollectionProperties
        {
            get
            {
                if (_objectsAddedToCollections == null)
                    _objectsAddedToCollections = new ObjectsAddedToCollectionProperties();
                return _objectsAddedToCollections;
            }
        }
        #endregion

        #region De/Serialization Notifications
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            _isDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _isDeserializing = false;
        }
        #endregion

        #region Internal/Public Methods
        /// <summary>
        /// Handlers see Unchanged before anything is cleared. The state is then written to the
        /// field directly, so Unchanged is stored even if tracking was off when this was called.
        /// </summary>
        public void AcceptChanges()
        {
            OnObjectStateChanging(ObjectState.Unchanged);
            OriginalValues.Clear();
            this.ObjectsAddedToCollectionProperties.Clear();
            this.ObjectsRemovedFromCollectionProperties.Clear();
            ChangeTrackingEnabled = true;
            _objectState = ObjectState.Unchanged;
        }

        internal void RecordOriginalValue(string propertyName, object value)
        {
            // Keeps only the first value per property since the last AcceptChanges; for example,
            // setting RaceId 5 to 6 to 7 records 5, the value from before the first edit.
            if (_changeTrackingEnabled && _objectState != ObjectState.Added && !OriginalValues.ContainsKey(propertyName))
                OriginalValues[propertyName] = value;
        }

        /// <summary>
        /// Adding an object that is pending as removed cancels that removal instead of recording an
        /// addition, and the property key is dropped once its removed list becomes empty.
        /// </summary>
        internal void RecordAdditionToCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                if (this.ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName) &&
                    this.ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                {
                    this.ObjectsRemovedFromCollectionProperties[propertyName].Remove(value);
                    if (this.ObjectsRemovedFromCollectionProperties[propertyName].Count == 0)
                        this.ObjectsRemovedFromCollectionProperties.Remove(propertyName);
                }
                else
                {
                    if (!this.ObjectsAddedToCollectionProperties.ContainsKey(propertyName))
                    {
                        this.ObjectsAddedToCollectionProperties[propertyName] = new ObjectList();
                        this.ObjectsAddedToCollectionProperties[propertyName].Add(value);
                    }
                    else
                    {
                        this.ObjectsAddedToCollectionProperties[propertyName].Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the addition path: removing an object that is pending as added only cancels the
        /// addition; otherwise the object is recorded as removed, at most once per property.
        /// </summary>
        internal void RecordRemovalFromCollectionProperties(string propertyName, object value)
        {
            if (_changeTrackingEnabled)
            {
                if (this.ObjectsAddedToCollectionProperties.ContainsKey(propertyName) &&
                    this.ObjectsAddedToCollectionProperties[propertyName].Contains(value))
                {
                    this.ObjectsAddedToCollectionProperties[propertyName].Remove(value);
                    if (this.ObjectsAddedToCollectionProperties[propertyName].Count == 0)
                        this.ObjectsAddedToCollectionProperties.Remove(propertyName);
                }
                else
                {
                    if (!this.ObjectsRemovedFromCollectionProperties.ContainsKey(propertyName))
                    {
                        this.ObjectsRemovedFromCollectionProperties[propertyName] = new ObjectList();
                        this.ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                    }
                    else
                    {
                        if (!this.ObjectsRemovedFromCollectionProperties[propertyName].Contains(value))
                            this.ObjectsRemovedFromCollectionProperties[propertyName].Add(value);
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the objects added to or removed from one collection property; the contract names each
    /// serialized element ObjectValue.
    /// </summary>
    [CollectionDataContract(ItemName = "ObjectValue")]
    public class ObjectList : List<object>
    {
        public ObjectList()
            : base()
        { }
    }

    /// <summary>
    /// Keyed by property name; RaceResult stores both key ids (such as RaceId) and navigation
    /// references (such as Car) here, as the values they had before the change.
    /// </summary>
    [CollectionDataContract(ItemName = "OriginalValue", KeyName = "Name", ValueName = "Value")]
    public class OriginalValuesDictionary : Dictionary<string, object>
    {
    }

    [CollectionDataContract(ItemName = "ExtendedProperty", KeyName = "Name", ValueName = "Value")]
    public class ExtendedPropertiesDictionary : Dictionary<string, object>
    {
    }

    [CollectionDataContract(ItemName = "AddedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "AddedObjects")]
    public class ObjectsAddedToCollectionProperties : Dictionary<string, ObjectList>
    {
    }

    [CollectionDataContract(ItemName = "DeletedObjectsForProperty", KeyName = "CollectionPropertyName", ValueName = "DeletedObjects")]
    public class ObjectsRemovedFromCollectionProperties : Dictionary<string, ObjectList>
    {
    }
}
