/*
 * Defines the data-contract entities of the race domain and keeps the links between them
 * consistent in memory. A Series holds Seasons, a Season holds Races, and a Race holds
 * RaceResults, LoopDatas and PitStopDatas and points one way at a Track and two TrackType rows.
 * Where a link has a collection on the other side, setting the reference adds the entity to the
 * new owner's collection and removes it from the old one, and the collection's change handler sets
 * the child's reference back. Each entity creates its own ObjectChangeTracker on first use; while
 * tracking is enabled, the fixups record original values and collection additions and removals,
 * and they switch tracking on for entities they link to. Fixups pause while the data contract
 * serializer builds an object and resume in the OnDeserialized callback, which also turns tracking
 * on, and an ObjectStateChanging event with NewState Deleted makes Race, Season, Series, LoopData
 * and PitStopData clear their links.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace PelsaLin.NRatings.RRDomain
{
    #region Entities

    /// <summary>
    /// A race belongs to a Season and a Track through integer keys, can point at two TrackType rows
    /// through string keys, and owns three child collections. IsReference = true makes the data
    /// contract serializer write each object once and refer back to it, which lets cycles such as
    /// Season to Race and back, or Race to LoopData and back, round-trip. The KnownType list names
    /// the classes that may appear in a race's graph. Scalar setters raise PropertyChanged and mark
    /// the race Modified, and foreign-key setters also record the previous key value with the
    /// tracker.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    [KnownType(typeof(RaceResult))]
    [KnownType(typeof(Season))]
    [KnownType(typeof(Track))]
    [KnownType(typeof(LoopData))]
    [KnownType(typeof(PitStopData))]
    [KnownType(typeof(TrackType))]
    public class Race : IObjectWithChangeTracker, INotifyPropertyChanged, IComparable<Race>
    {
        #region Primitive Properties
    
        /// <summary>
        /// Setting the current value again does nothing, so no event fires and State is untouched.
        /// An accepted change goes through OnPropertyChanged, which does not look at
        /// ChangeTrackingEnabled, so on an untracked race that is not Added it still moves State to
        /// Modified.
        /// </summary>
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    // Key changes are only allowed while the entity is untracked or still Added.
                    // Once tracking is on, a tracked row's identity cannot move.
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
    
        /// <summary>
        /// This is the foreign key to Season.Id, kept in step with the Season reference from both
        /// directions: FixupSeason copies Season.Id in here, and this setter detaches a Season
        /// whose Id no longer matches. Example: if Season.Id is 4 and SeasonId is set to 7, Season
        /// becomes null, FixupSeason removes the race from season 4's Races, and then 7 is stored
        /// and PropertyChanged fires for SeasonId. If the new value equals Season.Id, the link
        /// stays.
        /// </summary>
        [DataMember]
        public int SeasonId
        {
            get { return _seasonId; }
            set
            {
                if (_seasonId != value)
                {
                    // The old key is recorded before any change, so the tracker keeps the value as
                    // it stood before the first edit. RecordOriginalValue is called whether or not
                    // tracking is enabled.
                    ChangeTracker.RecordOriginalValue("SeasonId", _seasonId);
                    if (!IsDeserializing)
                    {
                        // Only a loaded Season whose Id differs from the new key is dropped.
                        // During deserialization the link is left as is, because the key and the
                        // reference arrive in no fixed order.
                        if (Season != null && Season.Id != value)
                        {
                            Season = null;
                        }
                    }
                    _seasonId = value;
                    OnPropertyChanged("SeasonId");
                }
            }
        }
        private int _seasonId;
    
        /// <summary>
        /// This is the foreign key to Track.Id. FixupTrack writes it only when a Track is assigned,
        /// so clearing the reference, for example through ClearNavigationProperties on delete,
        /// leaves the last TrackId in place.
        /// </summary>
        [DataMember]
        public int TrackId
        {
            get { return _trackId; }
            set
            {
                if (_trackId != value)
                {
                    ChangeTracker.RecordOriginalValue("TrackId", _trackId);
                    if (!IsDeserializing)
                    {
                        // This mirrors SeasonId. A loaded Track that no longer matches the key is
                        // detached, and setting Track to null runs FixupTrack, which leaves
                        // TrackId alone because Track is now null.
                        if (Track != null && Track.Id != value)
                        {
                            Track = null;
                        }
                    }
                    _trackId = value;
                    OnPropertyChanged("TrackId");
                }
            }
        }
        private int _trackId;
    
        /// <summary>
        /// RaceName is a plain scalar with no key role. A change only marks the race Modified and
        /// raises PropertyChanged, and no original value is recorded for it.
        /// </summary>
        [DataMember]
        public string RaceName
        {
            get { return _raceName; }
            set
            {
                if (_raceName != value)
                {
                    _raceName = value;
                    OnPropertyChanged("RaceName");
                }
            }
        }
        private string _raceName;
    
        /// <summary>
        /// This is the first sort key in CompareTo. DateTime equality compares ticks only, so
        /// assigning the same instant with a different Kind counts as no change and raises no
        /// event.
        /// </summary>
        [DataMember]
        public System.DateTime RaceDate
        {
            get { return _raceDate; }
            set
            {
                if (_raceDate != value)
                {
                    _raceDate = value;
                    OnPropertyChanged("RaceDate");
                }
            }
        }
        private System.DateTime _raceDate;
    
        /// <summary>
        /// This string key points at a TrackType row. Because it is a string, != compares text, so
        /// assigning an equal string from another source is a no-op. Null is the value
        /// FixupTrackType writes when TrackType is cleared.
        /// </summary>
        [DataMember]
        public string TrackTypeId
        {
            get { return _trackTypeId; }
            set
            {
                if (_trackTypeId != value)
                {
                    ChangeTracker.RecordOriginalValue("TrackTypeId", _trackTypeId);
                    if (!IsDeserializing)
                    {
                        // Clearing TrackType here calls FixupTrackType with skipKeys false, which
                        // sets TrackTypeId to null. The setter then puts the new value back, so the
                        // order of these two steps matters.
                        if (TrackType != null && TrackType.Id != value)
                        {
                            TrackType = null;
                        }
                    }
                    // Listeners of PropertyChanged can see TrackTypeId change twice, because the
                    // nested call from FixupTrackType raised its own event with null. Example:
                    // with TrackTypeId "R" and TrackType.Id "R", setting "S" records "R", raises
                    // TrackTypeId at null and then TrackType, and finally stores "S" and raises
                    // TrackTypeId again.
                    _trackTypeId = value;
                    OnPropertyChanged("TrackTypeId");
                }
            }
        }
        private string _trackTypeId;
    
        /// <summary>
        /// This is a second string key into the TrackType rows, independent of TrackTypeId. It
        /// pairs with the NR2003TrackType reference and goes through the same null-then-new
        /// sequence when the loaded TrackType no longer matches.
        /// </summary>
        [DataMember]
        public string NR2003TrackTypeId
        {
            get { return _nR2003TrackTypeId; }
            set
            {
                if (_nR2003TrackTypeId != value)
                {
                    ChangeTracker.RecordOriginalValue("NR2003TrackTypeId", _nR2003TrackTypeId);
                    if (!IsDeserializing)
                    {
                        // The same sequence applies here as for TrackTypeId. FixupNR2003TrackType
                        // first nulls the key, then the setter writes the new value.
                        if (NR2003TrackType != null && NR2003TrackType.Id != value)
                        {
                            NR2003TrackType = null;
                        }
                    }
                    _nR2003TrackTypeId = value;
                    OnPropertyChanged("NR2003TrackTypeId");
                }
            }
        }
        private string _nR2003TrackTypeId;
    
        /// <summary>
        /// ResultsCompleted, LoopDataCompleted and PitStopDataCompleted are plain flags. Flipping
        /// one marks the race Modified like any scalar and records no original value, and nothing
        /// in this class reads them.
        /// </summary>
        [DataMember]
        public bool ResultsCompleted
        {
            get { return _resultsCompleted; }
            set
            {
                if (_resultsCompleted != value)
                {
                    _resultsCompleted = value;
                    OnPropertyChanged("ResultsCompleted");
                }
            }
        }
        private bool _resultsCompleted;
    
        [DataMember]
        public bool LoopDataCompleted
        {
            get { return _loopDataCompleted; }
            set
            {
                if (_loopDataCompleted != value)
                {
                    _loopDataCompleted = value;
                    OnPropertyChanged("LoopDataCompleted");
                }
            }
        }
        private bool _loopDataCompleted;
    
        [DataMember]
        public bool PitStopDataCompleted
        {
            get { return _pitStopDataCompleted; }
            set
            {
                if (_pitStopDataCompleted != value)
                {
                    _pitStopDataCompleted = value;
                    OnPropertyChanged("PitStopDataCompleted");
                }
            }
        }
        private bool _pitStopDataCompleted;
    
        /// <summary>
        /// This is the second sort key in CompareTo, used when two races share a RaceDate. It is
        /// not tied to any navigation property.
        /// </summary>
        [DataMember]
        public string RRRaceID
        {
            get { return _rRRaceID; }
            set
            {
                if (_rRRaceID != value)
                {
                    _rRRaceID = value;
                    OnPropertyChanged("RRRaceID");
                }
            }
        }
        private string _rRRaceID;
    
        /// <summary>
        /// This is a plain string with no link logic. No Series or Season reference is resolved
        /// from it in this class.
        /// </summary>
        [DataMember]
        public string RRSeriesID
        {
            get { return _rRSeriesID; }
            set
            {
                if (_rRSeriesID != value)
                {
                    _rRSeriesID = value;
                    OnPropertyChanged("RRSeriesID");
                }
            }
        }
        private string _rRSeriesID;
    
        /// <summary>
        /// The setter is private and nothing in this class calls it, so other code can only read
        /// the value. The data contract serializer can still assign it because the property carries
        /// DataMember.
        /// </summary>
        [DataMember]
        public System.DateTime CreateDateUTC
        {
            get { return _createDateUTC; }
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
    
        /// <summary>
        /// This is the collection side of the RaceResult-to-Race link. FixupRaceResults, attached
        /// when the collection is created or assigned, points each added result back at this race
        /// and logs changes while tracking.
        /// </summary>
        [DataMember]
        public TrackableCollection<RaceResult> RaceResults
        {
            get
            {
                // The collection is created lazily, and the fixup handler is attached once at
                // creation.
                if (_raceResults == null)
                {
                    _raceResults = new TrackableCollection<RaceResult>();
                    _raceResults.CollectionChanged += FixupRaceResults;
                }
                return _raceResults;
            }
            set
            {
                if (!ReferenceEquals(_raceResults, value))
                {
                    // The whole collection may only be replaced while tracking is off. Replacing
                    // it afterwards would lose the recorded additions and removals.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_raceResults != null)
                    {
                        // The handler is moved to the new collection so fixups keep firing. A null
                        // value is allowed, and the getter later builds a fresh empty collection.
                        _raceResults.CollectionChanged -= FixupRaceResults;
                    }
                    _raceResults = value;
                    if (_raceResults != null)
                    {
                        _raceResults.CollectionChanged += FixupRaceResults;
                    }
                    // Swapping the collection counts as a navigation change, so PropertyChanged
                    // fires but State is not touched.
                    OnNavigationPropertyChanged("RaceResults");
                }
            }
        }
        private TrackableCollection<RaceResult> _raceResults;
    
        /// <summary>
        /// This reference is one way, since TrackType has no collection of races.
        /// FixupNR2003TrackType therefore only syncs NR2003TrackTypeId and the tracker, and
        /// assigning the same instance again is a no-op because of the ReferenceEquals test.
        /// </summary>
        [DataMember]
        public TrackType NR2003TrackType
        {
            get { return _nR2003TrackType; }
            set
            {
                if (!ReferenceEquals(_nR2003TrackType, value))
                {
                    // The old reference is kept before the field is overwritten so the fixup can
                    // record it as the original value. The field must already hold the new value,
                    // because the fixup reads the property, not a parameter, to find the new
                    // target.
                    var previousValue = _nR2003TrackType;
                    _nR2003TrackType = value;
                    FixupNR2003TrackType(previousValue);
                    OnNavigationPropertyChanged("NR2003TrackType");
                }
            }
        }
        private TrackType _nR2003TrackType;
    
        /// <summary>
        /// This is the two-way link to Season.Races. Storing the field before calling FixupSeason
        /// is what lets the fixup see the old season through its parameter and the new one through
        /// the property.
        /// </summary>
        [DataMember]
        public Season Season
        {
            get { return _season; }
            set
            {
                if (!ReferenceEquals(_season, value))
                {
                    var previousValue = _season;
                    _season = value;
                    FixupSeason(previousValue);
                    OnNavigationPropertyChanged("Season");
                }
            }
        }
        private Season _season;
    
        /// <summary>
        /// This is a one-way reference. Its fixup copies Track.Id into TrackId when a track is
        /// assigned and leaves TrackId alone when the reference is cleared.
        /// </summary>
        [DataMember]
        public Track Track
        {
            get { return _track; }
            set
            {
                if (!ReferenceEquals(_track, value))
                {
                    var previousValue = _track;
                    _track = value;
                    FixupTrack(previousValue);
                    OnNavigationPropertyChanged("Track");
                }
            }
        }
        private Track _track;
    
        /// <summary>
        /// This works like NR2003TrackType but keeps TrackTypeId in step and records its original
        /// under the "TrackType" entry.
        /// </summary>
        [DataMember]
        public TrackType TrackType
        {
            get { return _trackType; }
            set
            {
                if (!ReferenceEquals(_trackType, value))
                {
                    var previousValue = _trackType;
                    _trackType = value;
                    FixupTrackType(previousValue);
                    OnNavigationPropertyChanged("TrackType");
                }
            }
        }
        private TrackType _trackType;
    
        /// <summary>
        /// This is the collection side of LoopData.Race. Adding an item here sets its Race to this
        /// race; LoopData.FixupRace then finds the item already in this list and does not add it a
        /// second time.
        /// </summary>
        [DataMember]
        public TrackableCollection<LoopData> LoopDatas
        {
            get
            {
                if (_loopDatas == null)
                {
                    _loopDatas = new TrackableCollection<LoopData>();
                    _loopDatas.CollectionChanged += FixupLoopDatas;
                }
                return _loopDatas;
            }
            set
            {
                if (!ReferenceEquals(_loopDatas, value))
                {
                    // As with RaceResults, the whole collection can be swapped only while tracking
                    // is off, and the handler follows the collection to its replacement.
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_loopDatas != null)
                    {
                        _loopDatas.CollectionChanged -= FixupLoopDatas;
                    }
                    _loopDatas = value;
                    if (_loopDatas != null)
                    {
                        _loopDatas.CollectionChanged += FixupLoopDatas;
                    }
                    OnNavigationPropertyChanged("LoopDatas");
                }
            }
        }
        private TrackableCollection<LoopData> _loopDatas;
    
        /// <summary>
        /// This follows the same pattern as LoopDatas, paired with PitStopData.Race and handled by
        /// FixupPitStopDatas.
        /// </summary>
        [DataMember]
        public TrackableCollection<PitStopData> PitStopDatas
        {
            get
            {
                if (_pitStopDatas == null)
                {
                    _pitStopDatas = new TrackableCollection<PitStopData>();
                    _pitStopDatas.CollectionChanged += FixupPitStopDatas;
                }
                return _pitStopDatas;
            }
            set
            {
                if (!ReferenceEquals(_pitStopDatas, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_pitStopDatas != null)
                    {
                        _pitStopDatas.CollectionChanged -= FixupPitStopDatas;
                    }
                    _pitStopDatas = value;
                    if (_pitStopDatas != null)
                    {
                        _pitStopDatas.CollectionChanged += FixupPitStopDatas;
                    }
                    OnNavigationPropertyChanged("PitStopDatas");
                }
            }
        }
        private TrackableCollection<PitStopData> _pitStopDatas;

        #endregion
        #region ChangeTracking
    
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Added and Deleted states are kept. Any other scalar change marks the entity
            // Modified, including a change while Unchanged.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                // This runs whether or not change tracking is enabled.
                ChangeTracker.State = ObjectState.Modified;
            }
            // The event is raised after the state update, so a handler that inspects
            // ChangeTracker.State already sees Modified.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// Navigation changes raise the event but do not change State. Their effect is tracked
        /// through the key setters and the original values.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// The event is implemented explicitly, so callers subscribe through an
        /// INotifyPropertyChanged reference. Handlers are stored in the private _propertyChanged
        /// event, which both OnPropertyChanged and OnNavigationPropertyChanged invoke.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// The tracker is a DataMember, so State, original values and collection logs are
        /// serialized with the race. The getter creates a tracker on first use and hooks
        /// HandleObjectStateChanging, so any code that reads ChangeTracker, including every fixup
        /// and key setter, makes sure one exists.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
                // The state-change handler is moved when a tracker is assigned, for example during
                // deserialization, so deletes still clear the links.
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            // Marking the entity Deleted detaches every link and empties every child collection.
            // Each step runs its own fixup on the other side.
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// This is true only between the OnDeserializing and OnDeserialized callbacks. The
        /// foreign-key setters and all of this class's fixup methods test it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        /// <summary>
        /// From here until OnDeserialized, all fixups are skipped, so half-built graphs are not
        /// rewired.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is switched on once deserialization finishes, so only edits made after that
            // are recorded.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// This runs when the race moves to Deleted. Each step goes through a public setter or
        /// collection, so the other side is updated: Season = null removes the race from the
        /// season's Races, Track = null keeps TrackId, and the two TrackType clears set their keys
        /// to null. The child collections are emptied with Clear, so how far their back-links are
        /// reset depends on what the collection's reset notification puts in OldItems.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            RaceResults.Clear();
            NR2003TrackType = null;
            Season = null;
            Track = null;
            TrackType = null;
            LoopDatas.Clear();
            PitStopDatas.Clear();
        }
    
        /// <summary>
        /// With skipKeys true, a cleared reference leaves the key unchanged. The property setter
        /// passes the default false, so clearing NR2003TrackType sets NR2003TrackTypeId to null
        /// through its setter, which raises PropertyChanged and marks the race Modified.
        /// </summary>
        private void FixupNR2003TrackType(TrackType previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Copying the new row's Id re-enters the key setter, which keeps the link because the
            // Ids now match.
            if (NR2003TrackType != null)
            {
                NR2003TrackTypeId = NR2003TrackType.Id;
            }
            else if (!skipKeys)
            {
                NR2003TrackTypeId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                // If the reference is set back to its recorded original, the entry is dropped, so
                // the change counts as undone. Otherwise only the first previous value is kept,
                // since RecordOriginalValue is what records it.
                if (ChangeTracker.OriginalValues.ContainsKey("NR2003TrackType")
                    && ChangeTracker.OriginalValues["NR2003TrackType"] == NR2003TrackType)
                {
                    ChangeTracker.OriginalValues.Remove("NR2003TrackType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("NR2003TrackType", previousValue);
                }
                // A newly linked entity starts tracking so that its own changes are captured along
                // with this race's.
                if (NR2003TrackType != null && !NR2003TrackType.ChangeTracker.ChangeTrackingEnabled)
                {
                    NR2003TrackType.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This keeps both sides of the Race and Season link aligned after the Season field has
        /// changed. Trace for moving a race from season A to B: the race is removed from A.Races,
        /// and A's FixupRaces leaves Season alone because it now points to B. Then B.Races gains
        /// the race, B's FixupRaces assigns Season = B, which is a no-op, and SeasonId becomes
        /// B.Id.
        /// </summary>
        private void FixupSeason(Season previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.Races.Contains(this))
            {
                // The race is removed from the old season's list first. That removal fires
                // Season.FixupRaces, which sets this.Season to null only if it still points to
                // that season. It no longer does, so there is no recursion.
                previousValue.Races.Remove(this);
            }
    
            // When Season is null the key is not written, so a race detached from its season keeps
            // its old SeasonId.
            if (Season != null)
            {
                if (!Season.Races.Contains(this))
                {
                    // The Contains check prevents a duplicate entry when the change started from
                    // Season.Races.Add. That Add already set this.Season through FixupRaces.
                    Season.Races.Add(this);
                }
                // The key follows the reference. The SeasonId setter sees that Season.Id matches,
                // so it keeps the link.
                SeasonId = Season.Id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Season")
                    && ChangeTracker.OriginalValues["Season"] == Season)
                {
                    ChangeTracker.OriginalValues.Remove("Season");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Season", previousValue);
                }
                if (Season != null && !Season.ChangeTracker.ChangeTrackingEnabled)
                {
                    Season.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// Track has no collection of races, so there is no other side to update; only TrackId and
        /// the tracker are touched here.
        /// </summary>
        private void FixupTrack(Track previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // Unlike the other fixups, a null Track leaves TrackId unchanged. Clearing the
            // reference does not clear the key.
            if (Track != null)
            {
                TrackId = Track.Id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Track")
                    && ChangeTracker.OriginalValues["Track"] == Track)
                {
                    ChangeTracker.OriginalValues.Remove("Track");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Track", previousValue);
                }
                if (Track != null && !Track.ChangeTracker.ChangeTrackingEnabled)
                {
                    Track.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This mirrors FixupNR2003TrackType for the TrackType and TrackTypeId pair. Its original
        /// value is kept under its own "TrackType" entry, separate from the NR2003 one.
        /// </summary>
        private void FixupTrackType(TrackType previousValue, bool skipKeys = false)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (TrackType != null)
            {
                TrackTypeId = TrackType.Id;
            }
            else if (!skipKeys)
            {
                // This nested write to TrackTypeId is the one the TrackTypeId setter overwrites
                // when that setter was the one that cleared TrackType.
                TrackTypeId = null;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("TrackType")
                    && ChangeTracker.OriginalValues["TrackType"] == TrackType)
                {
                    ChangeTracker.OriginalValues.Remove("TrackType");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("TrackType", previousValue);
                }
                if (TrackType != null && !TrackType.ChangeTracker.ChangeTrackingEnabled)
                {
                    TrackType.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This is the CollectionChanged handler for RaceResults. New items are processed before
        /// old ones, so a replace notification, which fills both lists, acts as an addition
        /// followed by a removal. Changes are logged only while this race is tracked.
        /// </summary>
        private void FixupRaceResults(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (RaceResult item in e.NewItems)
                {
                    // Adding to the collection sets the child's Race back to this race. The
                    // child's own fixup is expected to keep the pair consistent.
                    item.Race = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // The item is switched on before its addition is logged, so edits it
                            // receives afterwards are kept on its own tracker.
                            item.StartTracking();
                        }
                        // The addition is recorded only while tracking, so items filled in before
                        // StartTracking are not logged as additions.
                        ChangeTracker.RecordAdditionToCollectionProperties("RaceResults", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (RaceResult item in e.OldItems)
                {
                    // The back-reference is cleared only if it still points here. An item already
                    // moved to another race keeps its new link.
                    if (ReferenceEquals(item.Race, this))
                    {
                        item.Race = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("RaceResults", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This handles LoopDatas the same way FixupRaceResults handles RaceResults. Example:
        /// LoopDatas.Add(x) sets x.Race = this, and x's FixupRace finds x already in this list and
        /// adds nothing. If x belonged to another race, that race's list drops it, and its handler
        /// leaves x.Race pointing here.
        /// </summary>
        private void FixupLoopDatas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (LoopData item in e.NewItems)
                {
                    item.Race = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("LoopDatas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (LoopData item in e.OldItems)
                {
                    if (ReferenceEquals(item.Race, this))
                    {
                        item.Race = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("LoopDatas", item);
                    }
                }
            }
        }
    
        /// <summary>
        /// This is the same as FixupLoopDatas for PitStopDatas; PitStopData.FixupRace is its
        /// counterpart on the child side.
        /// </summary>
        private void FixupPitStopDatas(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (PitStopData item in e.NewItems)
                {
                    item.Race = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("PitStopDatas", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (PitStopData item in e.OldItems)
                {
                    if (ReferenceEquals(item.Race, this))
                    {
                        item.Race = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("PitStopDatas", item);
                    }
                }
            }
        }
        #endregion

        #region IComparable<Race> Members

        /// <summary>
        /// Races are ordered by RaceDate, and ties are broken by RRRaceID using the culture-aware
        /// string comparison. A null other, or a null RRRaceID on this race when the dates tie,
        /// throws NullReferenceException.
        /// </summary>
        public int CompareTo(Race other)
        {
            // DateTime.CompareTo orders by ticks, so only races at exactly the same instant fall
            // through to the RRRaceID comparison.
            var result = this.RaceDate.CompareTo(other.RaceDate);
            if (result == 0)
            {
                // RRRaceID values compare as text, so digits sort from the left: "12" comes before
                // "9".
                result = this.RRRaceID.CompareTo(other.RRRaceID);
            }

            return result;
        }
        #endregion
    }
    
    /// <summary>
    /// A season groups races and belongs to a Series through SeriesId and the Series reference. It
    /// follows the same patterns as Race: key setters record originals and detach mismatched
    /// references, Races is the collection side of Race.Season, and ToString and sorting use Name.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    [KnownType(typeof(Race))]
    [KnownType(typeof(Series))]
    public class Season : IObjectWithChangeTracker, INotifyPropertyChanged, IComparable<Season>
    {
        #region Primitive Properties
    
        /// <summary>
        /// This follows the same key rule as Race.Id. An accepted change marks the season Modified
        /// unless it is Added or Deleted.
        /// </summary>
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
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
    
        /// <summary>
        /// This is the foreign key to Series.Id. FixupSeries copies Series.Id in here whenever a
        /// Series is assigned.
        /// </summary>
        [DataMember]
        public int SeriesId
        {
            get { return _seriesId; }
            set
            {
                if (_seriesId != value)
                {
                    ChangeTracker.RecordOriginalValue("SeriesId", _seriesId);
                    if (!IsDeserializing)
                    {
                        // A loaded Series that no longer matches the new key is detached. Like
                        // FixupTrack, FixupSeries does not null SeriesId.
                        if (Series != null && Series.Id != value)
                        {
                            Series = null;
                        }
                    }
                    _seriesId = value;
                    OnPropertyChanged("SeriesId");
                }
            }
        }
        private int _seriesId;
    
        /// <summary>
        /// Name is used by ToString and CompareTo. A change marks the season Modified and records
        /// no original value.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _name;
    
        /// <summary>
        /// Other code can only read this value; as with Race, only serialization or code inside the
        /// class can assign it.
        /// </summary>
        [DataMember]
        public System.DateTime CreateDateUTC
        {
            get { return _createDateUTC; }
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
    
        /// <summary>
        /// This is the collection side of Race.Season. Adding a race here sets its Season to this
        /// season, which removes it from any previous season's Races and copies this season's Id
        /// into its SeasonId.
        /// </summary>
        [DataMember]
        public TrackableCollection<Race> Races
        {
            get
            {
                if (_races == null)
                {
                    _races = new TrackableCollection<Race>();
                    _races.CollectionChanged += FixupRaces;
                }
                return _races;
            }
            set
            {
                if (!ReferenceEquals(_races, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_races != null)
                    {
                        _races.CollectionChanged -= FixupRaces;
                    }
                    _races = value;
                    if (_races != null)
                    {
                        _races.CollectionChanged += FixupRaces;
                    }
                    OnNavigationPropertyChanged("Races");
                }
            }
        }
        private TrackableCollection<Race> _races;
    
        /// <summary>
        /// This is the two-way link to Series.Seasons. FixupSeries runs after the field is stored,
        /// with the old series passed in.
        /// </summary>
        [DataMember]
        public Series Series
        {
            get { return _series; }
            set
            {
                if (!ReferenceEquals(_series, value))
                {
                    var previousValue = _series;
                    _series = value;
                    FixupSeries(previousValue);
                    OnNavigationPropertyChanged("Series");
                }
            }
        }
        private Series _series;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// This uses the same rule as Race.OnPropertyChanged: Added and Deleted are kept, any other
        /// state becomes Modified, and the event follows the state update.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        /// <summary>
        /// This raises the event only; navigation changes leave State alone.
        /// </summary>
        protected virtual void OnNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;
    
        /// <summary>
        /// The tracker is created lazily and serialized with the season. Assigning another tracker
        /// moves the Deleted handler to it, so clearing on delete keeps working after
        /// deserialization.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
        /// On Deleted, the season empties Races and drops its Series. Dropping the Series runs
        /// FixupSeries, which removes the season from that series' Seasons.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// This is set only by the two serialization callbacks below. SeriesId and every fixup in
        /// Season check it.
        /// </summary>
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Each object in a deserialized graph gets its own callback, so this ends the pause
            // and enables tracking for this season only.
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Races.Clear raises a reset notification. Whether its OldItems list the cleared races
        /// depends on TrackableCollection.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Races.Clear();
            Series = null;
        }
    
        private void FixupSeries(Series previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            // This is the same protocol as Race.FixupSeason. Removing from the old series' Seasons
            // list clears the back-link only if it still points there.
            if (previousValue != null && previousValue.Seasons.Contains(this))
            {
                previousValue.Seasons.Remove(this);
            }
    
            if (Series != null)
            {
                if (!Series.Seasons.Contains(this))
                {
                    // The Contains check stops a season from being listed twice when the change
                    // started from Series.Seasons.Add.
                    Series.Seasons.Add(this);
                }
                // The SeriesId setter finds Series.Id equal to the value and so keeps the Series
                // link it is being called from.
                SeriesId = Series.Id;
            }
    
            if (ChangeTracker.ChangeTrackingEnabled)
            {
                if (ChangeTracker.OriginalValues.ContainsKey("Series")
                    && ChangeTracker.OriginalValues["Series"] == Series)
                {
                    ChangeTracker.OriginalValues.Remove("Series");
                }
                else
                {
                    ChangeTracker.RecordOriginalValue("Series", previousValue);
                }
                if (Series != null && !Series.ChangeTracker.ChangeTrackingEnabled)
                {
                    Series.StartTracking();
                }
            }
        }
    
        /// <summary>
        /// This is the CollectionChanged handler for Races and the counterpart of Race.FixupSeason.
        /// Races added here are pointed at this season and, while the season is tracked, switched
        /// to tracking and logged as additions; removed races are logged as removals.
        /// </summary>
        private void FixupRaces(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Race item in e.NewItems)
                {
                    // Assigning Season runs Race.FixupSeason, which finds the race already in this
                    // list and only syncs SeasonId.
                    item.Season = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Races", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Race item in e.OldItems)
                {
                    // A race that has already moved to another season keeps that season.
                    if (ReferenceEquals(item.Season, this))
                    {
                        item.Season = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Races", item);
                    }
                }
            }
        }
        #endregion

        #region IComparable<Season> Members

        /// <summary>
        /// The display text is the season name, which can be null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Seasons sort by Name using the culture-aware comparison. A null Name on this season or a
        /// null other throws.
        /// </summary>
        public int CompareTo(Season other)
        {
            return this.Name.CompareTo(other.Name);
        }
        #endregion
    }
    
    /// <summary>
    /// A series holds only a key and its Seasons. It has no property-changed event and no
    /// OnPropertyChanged, so its setters never change State or notify listeners. Apart from that it
    /// uses the same tracker, delete handling and deserialization hooks as Season.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    [KnownType(typeof(Season))]
    public class Series : IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// This follows the same key rule as Race.Id, but an accepted change raises no event and
        /// does not mark the series Modified.
        /// </summary>
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// This is the collection side of Season.Series. Replacing it is allowed only while
        /// tracking is off and raises no notification.
        /// </summary>
        [DataMember]
        public TrackableCollection<Season> Seasons
        {
            get
            {
                if (_seasons == null)
                {
                    _seasons = new TrackableCollection<Season>();
                    _seasons.CollectionChanged += FixupSeasons;
                }
                return _seasons;
            }
            set
            {
                if (!ReferenceEquals(_seasons, value))
                {
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        throw new InvalidOperationException("Cannot set the FixupChangeTrackingCollection when ChangeTracking is enabled");
                    }
    
                    if (_seasons != null)
                    {
                        _seasons.CollectionChanged -= FixupSeasons;
                    }
                    _seasons = value;
                    if (_seasons != null)
                    {
                        _seasons.CollectionChanged += FixupSeasons;
                    }
                }
            }
        }
        private TrackableCollection<Season> _seasons;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The tracker is created lazily and serialized with the series, and the Deleted handler
        /// follows any tracker assigned here.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
        /// On Deleted, every season is removed from Seasons. FixupSeasons then clears Series on
        /// those it receives in OldItems, if they still point here.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            // Tracking is enabled only after the whole series object has been read, so values set
            // by the serializer are not logged as edits.
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        protected virtual void ClearNavigationProperties()
        {
            Seasons.Clear();
        }
    
        /// <summary>
        /// This handles Seasons changes the same way Season.FixupRaces handles Races. Setting
        /// item.Series = this runs Season.FixupSeries, which finds the season already listed and
        /// copies this Id into SeriesId.
        /// </summary>
        private void FixupSeasons(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (e.NewItems != null)
            {
                foreach (Season item in e.NewItems)
                {
                    item.Series = this;
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (!item.ChangeTracker.ChangeTrackingEnabled)
                        {
                            item.StartTracking();
                        }
                        ChangeTracker.RecordAdditionToCollectionProperties("Seasons", item);
                    }
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (Season item in e.OldItems)
                {
                    if (ReferenceEquals(item.Series, this))
                    {
                        item.Series = null;
                    }
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        ChangeTracker.RecordRemovalFromCollectionProperties("Seasons", item);
                    }
                }
            }
        }
        #endregion
    }
    
    /// <summary>
    /// A loop data row is a child of one Race and carries only an Id and that reference, with no
    /// race key property of its own. Its Race setter and FixupRace keep Race.LoopDatas in step. It
    /// has no change event, so setting Race does not touch State.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    [KnownType(typeof(Race))]
    public class LoopData : IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// This follows the same key rule as Race.Id, with no event and no state change on an
        /// accepted edit.
        /// </summary>
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Setting this adds the row to the new race's LoopDatas and removes it from the old one's.
        /// Because the assignment happens before FixupRace, the old race's handler sees the row
        /// already pointing elsewhere.
        /// </summary>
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
                }
            }
        }
        private Race _race;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// The tracker is created lazily and hooked to the Deleted handler, and an assigned tracker
        /// takes over that hook.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Deleting the row detaches it from its race, and FixupRace takes it out of that race's
        /// LoopDatas.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Race = null;
        }
    
        /// <summary>
        /// This is the counterpart of Race.FixupLoopDatas. The removal from the old race comes
        /// first, and that race's handler leaves Race alone because it already points elsewhere.
        /// The Contains check then avoids a second add when the change began with
        /// Race.LoopDatas.Add. With tracking on, setting Race back to its recorded original drops
        /// the "Race" entry.
        /// </summary>
        private void FixupRace(Race previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.LoopDatas.Contains(this))
            {
                previousValue.LoopDatas.Remove(this);
            }
    
            if (Race != null && !Race.LoopDatas.Contains(this))
            {
                Race.LoopDatas.Add(this);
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
        #endregion
    }
    
    /// <summary>
    /// A pit stop row has the same structure as LoopData: an Id and a Race reference kept in step
    /// with Race.PitStopDatas, with no change event and no race key property.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    [KnownType(typeof(Race))]
    public class PitStopData : IObjectWithChangeTracker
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Setting this moves the row from the old race's PitStopDatas to the new one's through
        /// FixupRace.
        /// </summary>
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
                }
            }
        }
        private Race _race;

        #endregion
        #region ChangeTracking
    
        /// <summary>
        /// This is created lazily with the Deleted handler attached, as for LoopData.
        /// </summary>
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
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
    
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
                ClearNavigationProperties();
            }
        }

        #endregion
        #region Association Fixup
    
        protected bool IsDeserializing { get; private set; }
    
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
    
        /// <summary>
        /// Deleting the row detaches it from its race, and FixupRace takes it out of that race's
        /// PitStopDatas.
        /// </summary>
        protected virtual void ClearNavigationProperties()
        {
            Race = null;
        }
    
        /// <summary>
        /// This mirrors LoopData.FixupRace against PitStopDatas. The old race drops the row first,
        /// the new race gains it unless Race.PitStopDatas.Add started the change, and with tracking
        /// on the original Race is recorded or, if restored, removed.
        /// </summary>
        private void FixupRace(Race previousValue)
        {
            if (IsDeserializing)
            {
                return;
            }
    
            if (previousValue != null && previousValue.PitStopDatas.Contains(this))
            {
                previousValue.PitStopDatas.Remove(this);
            }
    
            if (Race != null && !Race.PitStopDatas.Contains(this))
            {
                Race.PitStopDatas.Add(this);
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
        #endregion
    }
    
    /// <summary>
    /// A track carries only a key and a tracker. No navigation property points back from it, so its
    /// tracker setter hooks no Deleted handler and it needs no IsDeserializing flag; OnDeserialized
    /// only enables tracking.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    public class Track : IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Race.TrackId mirrors this value. Once the track is tracked and not Added, its Id can no
        /// longer change, and setting it raises no event.
        /// </summary>
        [DataMember]
        public int Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                }
                return _changeTracker;
            }
            set
            {
                _changeTracker = value;
            }
        }

        private ObjectChangeTracker _changeTracker;
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Tracking starts when the serializer finishes this object, so the deserialized Id is
            // not recorded as an edit.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
    }
    
    /// <summary>
    /// A lookup row with a string key, referenced one way by Race.TrackType and
    /// Race.NR2003TrackType. It has no fixups, only the key rule and a tracker turned on after
    /// deserialization.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    public class TrackType : IObjectWithChangeTracker
    {
        #region Primitive Properties
    
        /// <summary>
        /// Race compares this Id with its string keys by text, so another TrackType instance with
        /// the same Id text counts as a match and keeps the link.
        /// </summary>
        [DataMember]
        public string Id
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private string _id;

        #endregion
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                }
                return _changeTracker;
            }
            set
            {
                _changeTracker = value;
            }
        }

        private ObjectChangeTracker _changeTracker;
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
    }
    
    /// <summary>
    /// A Car holds only an Id under the standard key rule and a lazily created tracker that is
    /// switched on after deserialization. No navigation property or fixup involves it.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    public class Car : IObjectWithChangeTracker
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                }
                return _changeTracker;
            }
            set
            {
                _changeTracker = value;
            }
        }

        private ObjectChangeTracker _changeTracker;
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
    }
    
    /// <summary>
    /// A Driver has the same shape as Car: an Id that is fixed once tracked and not Added, and a
    /// tracker enabled in OnDeserialized.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    public class Driver : IObjectWithChangeTracker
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                }
                return _changeTracker;
            }
            set
            {
                _changeTracker = value;
            }
        }

        private ObjectChangeTracker _changeTracker;
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
    }
    
    /// <summary>
    /// A RaceState has the same shape as Car and Driver. Nothing here connects it to Race; it only
    /// has an Id and its own tracker.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://PelsaLin.NRatings.Server.Services")]
    public class RaceState : IObjectWithChangeTracker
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
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'Id' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _id = value;
                }
            }
        }
        private int _id;

        #endregion
        #region ChangeTracking
    
        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker();
                }
                return _changeTracker;
            }
            set
            {
                _changeTracker = value;
            }
        }

        private ObjectChangeTracker _changeTracker;
    
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion
    }
    


    #endregion
    
}
