/*
 * A race result entity that tracks its own changes through an ObjectChangeTracker and keeps its
 * foreign-key ids in step with its navigation references. Setting a navigation property runs its
 * Fixup method, which copies the related object's Id into the key property, moves this result
 * between races' RaceResults collections, records the previous reference as an original value and
 * starts tracking on the related object. Setting a key property to a different id clears a
 * navigation reference that no longer matches. Key and scalar changes go through
 * OnPropertyChanged, which marks the tracker Modified unless the object is Added or Deleted. A
 * change of the tracker state to Deleted clears every navigation property, and the deserialization
 * callbacks suspend fixups while members are filled in, then turn tracking on.
 */
namespace PelsaLin.NRatings.RRDomain
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://PelsaLin.NRatings.Server.Services", IsReference = true)]
    [KnownType(typeof(Car))]
    [KnownType(typeof(Driver))]
    [KnownType(typeof(Race))]
    [KnownType(typeof(RaceState))]
    public class RaceResult : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        #region Primitive Properties
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Key changes are refused only once the object is tracked and not Added, so an
                    // untracked or new object may change its Id freely.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private int _id;
    
        [DataMember]
        public int RaceId
        {
            get { return _raceId; }
            set
            {
                if (_raceId != value)
                {
                    // Recorded before the field changes; because only the first value is kept, the
                    // id from before the first edit survives later edits.
                    ChangeTracker.RecordOriginalValue("RaceId", _raceId);
                    if (!IsDeserializing)
                    {
                        // Drops a Race whose Id no longer matches the new key, so the reference
                        // and the key cannot disagree; this is skipped while deserializing, so a
                        // restored reference is not cleared while members are still being filled
                        // in.
                        if (Race != null && Race.Id != value)
                        {
                            Race = null;
                        }
                    }
                    _raceId = value;
                    OnPropertyChanged("RaceId");
                }
            }
        }
        private int _raceId;
    
        [DataMember]
        public int DriverId
        {
            get { return _driverId; }
            set
            {
                if (_driverId != value)
                {
                    ChangeTracker.RecordOriginalValue("DriverId", _driverId);
                    if (!IsDeserializing)
                    {
                        if (Driver != null && Driver.Id != value)
                        {
                            Driver = null;
                        }
                    }
                    _driverId = value;
                    OnPropertyChanged("DriverId");
                }
            }
        }
        private int _driverId;
    
        [DataMember]
        public Nullable<int> CarId
        {
            get { return _carId; }
            set
            {
                if (_carId != value)
                {
                    ChangeTracker.RecordOriginalValue("CarId", _carId);
                    if (!IsDeserializing)
                    {
                        // Id is compared as a nullable, so setting CarId to null while a Car is
                        // attached also clears Car.
                        if (Car != null && Car.Id != value)
                        {
                            Car = null;
                        }
                    }
                    _carId = value;
                    OnPropertyChanged("CarId");
                }
            }
        }
        private Nullable<int> _carId;
    
        [DataMember]
        public string CarNumber
        {
            get { return _carNumber; }
            set
            {
                // Non-key scalars record no original value; they only mark the object Modified
                // through OnPropertyChanged.
                if (_carNumber != value)
                {
                    _carNumber = value;
                    OnPropertyChanged("CarNumber");
                }
            }
        }
        private string _carNumber;
    
        [DataMember]
        public string Sponsors
        {
            get { return _sponsors; }
            set
            {
                if (_sponsors != value)
                {
                    _sponsors = value;
                    OnPropertyChanged("Sponsors");
                }
            }
        }
        private string _sponsors;
    
        [DataMember]
        public int FinishPosition
        {
            get { return _finishPosition; }
            set
            {
                if (_finishPosition != value)
                {
                    _finishPosition = value;
                    OnPropertyChanged("FinishPosition");
                }
            }
        }
        private int _finishPosition;
    
        [DataMember]
        public Nullable<int> StartPosition
        {
            get { return _startPosition; }
            set
            {
                if (_startPosition != value)
                {
                    _startPosition = value;
                    OnPropertyChanged("StartPosition");
                }
            }
        }
        private Nullable<int> _startPosition;
    
        [DataMember]
        public Nullable<int> Laps
        {
            get { return _laps; }
            set
            {
                if (_laps != value)
                {
                    _laps = value;
                    OnPropertyChanged("Laps");
                }
            }
        }
        private Nullable<int> _laps;
    
        [DataMember]
        public Nullable<int> LapsLed
        {
            get { return _lapsLed; }
            set
            {
                if (_lapsLed != value)
                {
                    _lapsLed = value;
                    OnPropertyChanged("LapsLed");
                }
            }
        }
        private Nullable<int> _lapsLed;
    
        [DataMember]
        public Nullable<int> RaceStateId
        {
            get { return _raceStateId; }
            set
            {
                if (_raceStateId != value)
                {
                    ChangeTracker.RecordOriginalValue("RaceStateId", _raceStateId);
                    if (!IsDeserializing)
                    {
                        if (RaceState != null && RaceState.Id != value)
                        {
                            RaceState = null;
                        }
                    }
                    _raceStateId = value;
                    OnPropertyChanged("RaceStateId");
                }
            }
        }
        private Nullable<int> _raceStateId;
    
        [DataMember]
        public System.DateTime CreateDateUTC
        {
            get { return _createDateUTC; }
            // The private setter keeps outside code from changing the value, while data contract
            // deserialization can still fill it.
            private set
            {
                if (_createDateUTC != value)
                {
                    _createDateUTC = value;
                    OnPropertyChanged("CreateDateUTC");
                }
            }
        }
        private System.DateTime _createDateUTC;
    
        #endregion
        #region Navigation Properties
        
        [DataMember]
        public Car Car
        {
            get { return _car; }
            set
            {
                // The comparison is by reference, so assigning an equal but distinct Car instance
                // still counts as a change and reruns the fixup.
                if (!ReferenceEquals(_car, value))
                {
                    // The old reference is captured before the field is overwritten, so the fixup
                    // can record it as the original value and, for Race, detach this result from
                    // the old race.
                    var previousValue = _car;
                    _car = value;
                    FixupCar(previousValue);
                    // A navigation change does not mark the object Modified here; the key setter
                    // called from the fixup does so when the id actually changes.
                    OnNavigationPropertyChanged("Car");
                }
            }
        }
        private Car _car;
    
        [DataMember]
        public Driver Driver
        {
            get { return _driver; }
            set
            {
                if (!ReferenceEquals(_driver, value))
                {
                    var previousValue = _driver;
                    _driver = value;
                    FixupDriver(previousValue);
                    OnNavigationPropertyChanged("Driver");
                }
            }
        }
        private Driver _driver;
    
        [DataMember]
        public Race Race
        {
            get { return _race; }
            set
            {
                if (!ReferenceEquals(_race, value))
                {
                    var previousValue = _race;
                    _race = value;
                    FixupRace(previousValue);
                    OnNavigationPropertyChanged("Race");
                }
            }
        }
        private Race _race;
    
        [DataMember]
        public RaceState RaceState
        {
            get { return _raceState; }
            set
            {
                if (!ReferenceEquals(_raceState, value))
                {
                    var previousValue = _raceState;
                    _raceState = value;
                    FixupRaceState(previousValue);
                    OnNavigationPropertyChanged("RaceState");
                }
            }
        }
        private RaceState _raceState;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted are left as they are, so a new object stays new and a deleted one
            // stays deleted; the State setter also ignores this write when tracking is off.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Subscriptions go to a private event, so PropertyChanged is reachable only through
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily, and both the getter and the setter keep
            // HandleObjectStateChanging subscribed to the current tracker only, so a replaced
            // tracker no longer drives this object.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if(_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        private ObjectChangeTracker _changeTracker;
    
        /// <summary>
        /// This runs before the tracker stores Deleted. Key changes made while clearing can first
        /// set the state to Modified (for example, Unchanged becomes Modified when CarId is
        /// cleared), and the pending Deleted write then overwrites it.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        protected bool IsDeserializing { get; private set; }
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking is switched on for every deserialized result, whatever state it had when it
            // was sent.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            // Each assignment runs its fixup, so setting Race to null also removes this result
            // from the old race's RaceResults.
            Car = null;
            Driver = null;
            Race = null;
            RaceState = null;
        }
    
        /// <summary>
        /// An attached Car copies its Id into CarId, and a cleared Car sets CarId to null unless
        /// skipKeys is true.
        /// </summary>
        private void FixupCar(Car previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (Car != null)
            {
                CarId = Car.Id;
            }
            else if (!skipKeys)
            {
                CarId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // The dictionary value is an object, so == compares references. If Car is set back
                // to the recorded original, the entry is dropped; for example, changing A to B
                // records A, and changing back to A removes it.
                if (ChangeTracker.OriginalValues.ContainsKey("Car")
                    && ChangeTracker.OriginalValues["Car"] == Car)
                {
                    ChangeTracker.OriginalValues.Remove("Car");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Car", previousValue);
                }
                if (Car != null && !Car.ChangeTracker.ChangeTrackingEnabled)
                {
                    Car.StartTracking();
                }
            }
        }
    
        private void FixupDriver(Driver previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // DriverId is an int, so clearing Driver leaves the old DriverId in place.
            if (Driver != null)
            {
                DriverId = Driver.Id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Driver")
                    && ChangeTracker.OriginalValues["Driver"] == Driver)
                {
                    ChangeTracker.OriginalValues.Remove("Driver");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Driver", previousValue);
                }
                if (Driver != null && !Driver.ChangeTracker.ChangeTrackingEnabled)
                {
                    Driver.StartTracking();
                }
            }
        }
    
        private void FixupRace(Race previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }

            // The result is detached from the previous race before it is attached to the new one,
            // and the Contains checks keep it listed at most once in a race's RaceResults.
            if (previousValue != null && previousValue.RaceResults.Contains(this))
            {
                previousValue.RaceResults.Remove(this);
            }
    
            if (Race != null)
            {
                if (!Race.RaceResults.Contains(this))
                {
                    Race.RaceResults.Add(this);
                }
                // RaceId is an int, so when Race is cleared this line is skipped and the old
                // RaceId stays.
                RaceId = Race.Id;
            }    
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Race")
                    && ChangeTracker.OriginalValues["Race"] == Race)
                {
                    ChangeTracker.OriginalValues.Remove("Race");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Race", previousValue);
                }
                if (Race != null && !Race.ChangeTracker.ChangeTrackingEnabled)
                {
                    Race.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Follows the same pattern as FixupCar: RaceStateId copies the attached state's Id, or
        /// becomes null when RaceState is cleared, unless skipKeys is true.
        /// </summary>
        private void FixupRaceState(RaceState previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (RaceState != null)
            {
                RaceStateId = RaceState.Id;
            }
            else if (!skipKeys)
            {
                RaceStateId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("RaceState")
                    && ChangeTracker.OriginalValues["RaceState"] == RaceState)
                {
                    ChangeTracker.OriginalValues.Remove("RaceState");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("RaceState", previousValue);
                }
                if (RaceState != null && !RaceState.ChangeTracker.ChangeTrackingEnabled)
                {
                    RaceState.StartTracking();
                }
            }
        }

        #endregion
    }
}
