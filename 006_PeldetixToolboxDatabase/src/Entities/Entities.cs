/*
 * Defines plain data classes for transformer test records, together with an exception type for
 * database errors. Each class exposes integer id properties next to virtual reference and
 * collection properties. Each constructor that sets up collections starts them as empty HashSets,
 * so callers can add children to a new object straight away. Records nest as follows: a Profile
 * holds winding systems, vector groups and checks; a WindingSystem holds setup taps and phases; a
 * TrafoCheck holds resistance and ratio headers; and each header holds result rows that point back
 * to a SetupTap or a VectorGroup. Many nullable float properties turn NaN into null in their
 * setters, so NaN is never stored.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Peldetix.Toolbox.Database.Entities {
    /// <summary>
    /// Profile is the root record of a test setup, and most other entities hang off it through its
    /// collections or through their ProfileId.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Name={Name}, Guid={Guid}")]
    public class Profile {
        /// <summary>
        /// The constructor gives a new profile working defaults: WRTCRef 25, both deviation limits
        /// 0.5, and Std 0. It also creates the four collections empty, so code that builds a
        /// profile can call Add without checking for null.
        /// </summary>
        public Profile() {
            this.WRTCRef = 25;
            this.MaxResistanceDev = 0.5f;
            this.MaxRatioDev = 0.5f;
            this.Std = 0;
            // ProfileGroupId is nullable, yet it starts at -1 rather than null. Code that tests
            // whether a profile has no group must therefore accept both -1 and null.
            this.ProfileGroupId = -1;
            this.TrafoChecks = new HashSet<TrafoCheck>();
            this.WindingSystems = new HashSet<WindingSystem>();
            this.VectorGroups = new HashSet<VectorGroup>();
            this.Profiles = new HashSet<Profile>();
        }

        public string AddInfoCoolingType { get; set; }

        public string AddInfoTrafoLocation { get; set; }

        public string AddInfoTrafoManufacturer { get; set; }

        public string AddInfoTrafoRating { get; set; }

        public string AddInfoTrafoRemarks { get; set; }

        public string AddInfoTrafoSN { get; set; }

        public string AddInfoTrafoType { get; set; }

        public string Creator { get; set; }

        public string GPSLocation { get; set; }

        /// <summary>
        /// Unlike the other entities, which use System.Guid, this Guid is an int, and
        /// PSyncData.ProfileGuid uses the same int type.
        /// </summary>
        public int Guid { get; set; }

        public int Id { get; set; }

        public int? ImportId { get; set; }

        public bool? IsTemplate { get; set; }

        public DateTime LastChangeTime { get; set; }

        public float MaxRatioDev { get; set; }

        public float MaxResistanceDev { get; set; }

        public string Name { get; set; }

        public string Owner { get; set; }


        public virtual ProfileGroup ProfileGroup { get; set; }
        public int? ProfileGroupId { get; set; }

        /// <summary>
        /// ProfileId is a nullable id of the same kind that other entities use to point at a
        /// profile.
        /// </summary>
        public int? ProfileId { get; set; }


        /// <summary>
        /// Profiles holds other Profile instances, so one profile can carry a collection of further
        /// profiles.
        /// </summary>
        public virtual ICollection<Profile> Profiles { get; set; }

        /// <summary>
        /// This is a single optional link to sync data, and PSyncData points back through its own
        /// Profile property.
        /// </summary>
        public virtual PSyncData PSyncData { get; set; }

        public short Std { get; set; }


        public virtual ICollection<TrafoCheck> TrafoChecks { get; set; }

        public virtual ICollection<VectorGroup> VectorGroups { get; set; }

        public virtual ICollection<WindingSystem> WindingSystems { get; set; }

        public float WRTCRef { get; set; }
    }

    /// <summary>
    /// ProfileGroup gathers profiles by name. Its constructor only creates the empty Profiles
    /// collection, so Name and Remarks stay null until they are set.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Name={Name}")]
    public class ProfileGroup {
        public ProfileGroup() {
            this.Profiles = new HashSet<Profile>();
        }
        public int Id { get; set; }

        public string Name { get; set; }

        public virtual ICollection<Profile> Profiles { get; set; }

        public string Remarks { get; set; }
    }

    /// <summary>
    /// PSyncData pairs a Flag and a Version number with a profile, which it identifies both by
    /// reference and by the profile's int Guid.
    /// </summary>
    [Serializable]
    public class PSyncData {
        public PSyncData() {
        }

        public bool Flag { get; set; }

        public int Id { get; set; }

        public virtual Profile Profile { get; set; }

        public int ProfileGuid { get; set; }

        public int Version { get; set; }


    }

    /// <summary>
    /// SetupTap is one tap of a winding system, with its nominal current, resistance and voltage.
    /// Ratio, resistance and CT results refer to it.
    /// </summary>
    [Serializable, DebuggerDisplay("{Description}, Id={Id}, Inom ={Inom}")]
    public class SetupTap {
        #region private fields
        /// <summary>
        /// These backing fields exist so that the setters below can replace NaN with null before
        /// storing a value.
        /// </summary>
        private float? inom;
        private float? rnom;
        private float? unom;
        #endregion private fields

        /// <summary>
        /// This constructor chains to the parameterless one, so the result collections exist before
        /// Description and WindingSystem are assigned. Passing no windingSystem leaves the
        /// reference null, and WindingSystemId stays 0 unless someone sets it.
        /// </summary>
        public SetupTap(string description, WindingSystem windingSystem = null) : this() {
            Description = description;
            WindingSystem = windingSystem;
        }

        public SetupTap() {
            this.WRResults = new HashSet<WRResult>();
            this.TRResults = new HashSet<TRResult>();
            this.TRResults_1 = new HashSet<TRResult>();
            this.CTResults = new HashSet<CTResult>();
        }

        public string Description { get; set; }
        public Guid Guid { get; set; }
        public int Id { get; set; }

        public int? ImportId { get; set; }
        /// <summary>
        /// If you assign float.NaN to Inom, reading it back gives null. Every other value,
        /// including infinities and 0, is stored unchanged.
        /// </summary>
        public float? Inom {
          get { return inom; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              inom = null;
            } else { inom = value; }
          }
        }

        public DateTime LastChangeTime { get; set; }

        public float? Rnom {
          get { return rnom; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              rnom = null;
            } else { rnom = value; }
          }
        }

        /// <summary>
        /// The two ratio-result collections match TRResult.SetupTap and TRResult.SetupTap_1, so a
        /// tap can appear in a result under either role.
        /// </summary>
        public virtual ICollection<TRResult> TRResults { get; set; }

        public virtual ICollection<TRResult> TRResults_1 { get; set; }
        public float? Unom {
          get { return unom; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              unom = null;
            } else { unom = value; }
          }
        }

        public virtual WindingSystem WindingSystem { get; set; }

        /// <summary>
        /// WindingSystemId is a plain int and not nullable, so a tap saved without setting it
        /// carries 0.
        /// </summary>
        public int WindingSystemId { get; set; }

        public virtual ICollection<WRResult> WRResults { get; set; }

        public virtual ICollection<CTResult> CTResults { get; set; }
    }

    /// <summary>
    /// TbUser holds a login name, a password string and an integer access level. It has no
    /// constructor logic and no defaults beyond the language's own.
    /// </summary>
    [Serializable]
    public class TbUser {
        public int AccessLevel { get; set; }

        public int Id { get; set; }

        public string Password { get; set; }


        public string Username { get; set; }
    }

    /// <summary>
    /// TempSensorConfig links a sensor's internal and external channel names, plus an alias, to an
    /// optional AtosMember and an optional Device. Both ids are nullable, so either link may be
    /// absent.
    /// </summary>
    [Serializable]
    public class TempSensorConfig {
        public string Alias { get; set; }

        public virtual AtosMember AtosMember { get; set; }

        public int? AtosMemberId { get; set; }

        public virtual Device Device { get; set; }

        public int? DeviceId { get; set; }

        public string ExternalCh { get; set; }

        public int Id { get; set; }

        public string InternalCh { get; set; }
    }

    /// <summary>
    /// TrafoCheck is one test session on a profile. It records the date, the operator and the
    /// ambient conditions, and it owns the header collections for each kind of measurement.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Date={Date}")]
    public class TrafoCheck {
        /// <summary>
        /// All four header collections start empty, so headers can be added to a new check before
        /// anything is saved.
        /// </summary>
        public TrafoCheck() {
            this.TRHeaders = new HashSet<TRHeader>();
            this.WRHeaders = new HashSet<WRHeader>();
            this.CAPOHeaders = new HashSet<CAPOHeader>();
            this.CTHeaders = new HashSet<CTHeader>();
        }

        public string AddInfoRelativeHumidity { get; set; }

        public string AddInfoTemperature { get; set; }

        public DateTime Date { get; set; }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string OperatorFirstName { get; set; }

        public string OperatorSurname { get; set; }


        public virtual Profile Profile { get; set; }
        public int ProfileId { get; set; }

        public string Remarks { get; set; }
        /// <summary>
        /// Pass is a free string; nothing in this class limits which values it may hold.
        /// </summary>
        public string Pass { get; set; }


        public virtual ICollection<TRHeader> TRHeaders { get; set; }

        public virtual ICollection<WRHeader> WRHeaders { get; set; }
        public virtual ICollection<CAPOHeader> CAPOHeaders { get; set; }
        public virtual ICollection<CTHeader> CTHeaders { get; set; }
    }

    /// <summary>
    /// TRHeader describes one ratio measurement run. It names the device that was used and the test
    /// voltage, and it owns that run's results.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Date={Date}")]
    public class TRHeader {
        public TRHeader() {
            this.TRResults = new HashSet<TRResult>();
        }

        public DateTime Date { get; set; }

        public string DeviceName { get; set; }

        public string DeviceSerial { get; set; }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string Remarks { get; set; }

        /// <summary>
        /// Testvoltage is kept as text, not as a number.
        /// </summary>
        public string Testvoltage { get; set; }


        public virtual TrafoCheck TrafoCheck { get; set; }
        public int TrafoCheckId { get; set; }


        public virtual ICollection<TRResult> TRResults { get; set; }

        public string Vector { get; set; }
    }

    /// <summary>
    /// TRResult is one ratio measurement row. It keeps each quantity both as a display string and
    /// as a nullable numeric value.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}")]
    public class TRResult {
        #region private fields
        private float? angleValue;
        private float? currentValue;
        private float? ratioMeasValue;
        private float? utestAct;
        #endregion

        /// <summary>
        /// A new result starts with Phase "X" and all four numeric values at 0 rather than null. A
        /// value reads null only after NaN or null is assigned.
        /// </summary>
        public TRResult() {
            this.Phase = "X";
            this.CurrentValue = 0F;
            this.AngleValue = 0F;
            this.RatioMeasValue = 0F;
            this.UTestAct = 0F;
        }

        /// <summary>
        /// Angle and AngleValue are independent properties; setting one does not update the other,
        /// and the same holds for Current, RatioMeas and their numeric partners.
        /// </summary>
        public string Angle { get; set; }

        public float? AngleValue {
          get { return angleValue; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              angleValue = null;
            } else { angleValue = value; }
          }
        }

        public string Current { get; set; }

        public float? CurrentValue {
          get { return currentValue; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              currentValue = null;
            } else { currentValue = value; }
          }
        }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string Phase { get; set; }

        public string RatioMeas { get; set; }

        public float? RatioMeasValue {
          get { return ratioMeasValue; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              ratioMeasValue = null;
            } else { ratioMeasValue = value; }
          }
        }

        public string RelaisConfig { get; set; }

        /// <summary>
        /// The two tap references have non-nullable ids, SetupTapId and SetupTapId1, so each saved
        /// result must name both taps.
        /// </summary>
        public virtual SetupTap SetupTap { get; set; }

        public virtual SetupTap SetupTap_1 { get; set; }

        public int SetupTapId { get; set; }

        public int SetupTapId1 { get; set; }


        public virtual TRHeader TRHeader { get; set; }
        public int TRHeaderId { get; set; }

        public float? UTestAct {
          get { return utestAct; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              utestAct = null;
            } else { utestAct = value; }
          }
        }

        public string UTestNom { get; set; }


        /// <summary>
        /// The vector group of a ratio result mirrors VectorGroup.TRResults.
        /// </summary>
        public virtual VectorGroup VectorGroup { get; set; }

        public int VectorGroupId { get; set; }
    }

    /// <summary>
    /// VectorGroup is one vector group of a profile at a tap position. It refers to two winding
    /// systems and carries its own relay configurations.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, TapPos={TapPos}, Caption={Caption}")]
    public class VectorGroup {
        /// <summary>
        /// The defaults are TapPos 1, TRUTest "1" (a string, not a number) and FakVRTR 0, and both
        /// collections start empty.
        /// </summary>
        public VectorGroup() {
            this.TapPos = 1;
            this.TRUTest = "1";
            this.FakVRTR = 0F;
            this.VGRelaisConfigs = new HashSet<VGRelaisConfig>();
            this.TRResults = new HashSet<TRResult>();
        }
        public string Caption { get; set; }

        public float FakVRTR { get; set; }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public int? ImportId { get; set; }

        public DateTime LastChangeTime { get; set; }


        public virtual Profile Profile { get; set; }
        public int ProfileId { get; set; }

        public short TapPos { get; set; }


        public virtual ICollection<TRResult> TRResults { get; set; }

        public string TRUTest { get; set; }
        public string VectorGroupDescription { get; set; }


        public virtual ICollection<VGRelaisConfig> VGRelaisConfigs { get; set; }
        /// <summary>
        /// The two winding-system references match WindingSystem.VectorGroups and VectorGroups_1,
        /// each backed by its own non-nullable id.
        /// </summary>
        public virtual WindingSystem WindingSystem { get; set; }
        public virtual WindingSystem WindingSystem_1 { get; set; }
        public int WindingSystemId { get; set; }
        public int WindingSystemId1 { get; set; }
    }

    /// <summary>
    /// VGRelaisConfig stores one phase and relay-configuration string for a vector group.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Phase={Phase}, RelaisConfig={RelaisConfig}")]
    public class VGRelaisConfig {
        public Guid Guid { get; set; }

        public int Id { get; set; }

        public int? ImportId { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string Phase { get; set; }

        public string RelaisConfig { get; set; }


        public virtual VectorGroup VectorGroup { get; set; }

        public int VectorGroupId { get; set; }
        public VGRelaisConfig() {
        }
    }

    /// <summary>
    /// WindingSystem is one winding of a profile. It holds material and reference-temperature
    /// settings, text settings, taps, phases and the vector groups that use it.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, WS={WS}, WSystem={WSystem}")]
    public class WindingSystem {
        #region private fields
        private float? tcmaterial;
        private float? tref;
        #endregion private fields

        /// <summary>
        /// TCMaterial is set through its property, so the NaN check applies even here. Its default
        /// is 234.5, and the help text starts as "Unknown".
        /// </summary>
        public WindingSystem() {
            this.TCMaterial = 234.5F;
            this.TCMaterialHelpField = "Unknown";
            this.SetupTaps = new HashSet<SetupTap>();
            this.WSPhases = new HashSet<WSPhase>();
            this.VectorGroups = new HashSet<VectorGroup>();
            this.VectorGroups_1 = new HashSet<VectorGroup>();
        }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public int? ImportId { get; set; }

        public DateTime LastChangeTime { get; set; }


        public virtual Profile Profile { get; set; }
        public int ProfileId { get; set; }


        public virtual ICollection<SetupTap> SetupTaps { get; set; }

        /// <summary>
        /// Assigning NaN to TCMaterial stores null, so a winding can end up with no material value
        /// at all even though the constructor set one.
        /// </summary>
        public float? TCMaterial {
          get { return tcmaterial; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              tcmaterial = null;
            } else { tcmaterial = value; }
          }
        }

        public string TCMaterialHelpField { get; set; }

        public string TermNames { get; set; }

        /// <summary>
        /// TRef follows the same NaN-to-null rule and has no default, so it stays null on a new
        /// winding.
        /// </summary>
        public float? TRef {
          get { return tref; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              tref = null;
            } else { tref = value; }
          }
        }


        public virtual ICollection<VectorGroup> VectorGroups { get; set; }

        public virtual ICollection<VectorGroup> VectorGroups_1 { get; set; }

        /// <summary>
        /// WizardSettings, WRConfigs and WRRange are plain strings; nothing in this class parses or
        /// checks them.
        /// </summary>
        public string WizardSettings { get; set; }

        public string WRConfigs { get; set; }

        public string WRRange { get; set; }

        /// <summary>
        /// WS is a short number that is shown in the debugger display together with WSystem.
        /// </summary>
        public short WS { get; set; }

        public virtual ICollection<WSPhase> WSPhases { get; set; }

        public string WSystem { get; set; }
    }

    /// <summary>
    /// WRHeader configures one winding-resistance run. It holds channel enables, the current range,
    /// interval timing, auto-stop settings and heat-run test settings, and it owns the run's
    /// results.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Date={Date}")]
    public class WRHeader {
        /// <summary>
        /// All temperature-channel enables start false, together with LCEnabled, FixIntervalTime
        /// and AutoStopAct. The numbers start at IRange 1, IntervalCount 4, IntervalTime 10 and
        /// AutoStopTime 5, while AutoStopRel stays 0 and Date stays null.
        /// </summary>
        public WRHeader() {
            this.TCT1Enable = false;
            this.TCT2Enable = false;
            this.TCT3Enable = false;
            this.TCT4Enable = false;
            this.TCT5Enable = false;
            this.TCT6Enable = false;
            this.TCTExtEnable = false;
            this.IRange = 1F;
            this.LCEnabled = false;
            this.FixIntervalTime = false;
            this.IntervalCount = 4;
            this.IntervalTime = 10;
            this.AutoStopAct = false;
            this.AutoStopTime = 5;
            this.TCTEnable = false;
            this.WRResults = new HashSet<WRResult>();
            this.HeatRunTestSettings = new HashSet<HRTSettings>();
        }

        public bool AutoStopAct { get; set; }

        public int AutoStopRel { get; set; }

        public int AutoStopTime { get; set; }

        public DateTime? Date { get; set; }

        public string DeviceName { get; set; }

        public string DeviceSerial { get; set; }

        public bool FixIntervalTime { get; set; }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public int IntervalCount { get; set; }

        public int IntervalTime { get; set; }

        public float IRange { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string LCCCorrectTo { get; set; }

        public bool LCEnabled { get; set; }

        public string LCLenght { get; set; }

        public string Mode { get; set; }

        public string Remarks { get; set; }

        public bool TCT1Enable { get; set; }

        public bool TCT2Enable { get; set; }

        public bool TCT3Enable { get; set; }

        public bool TCT4Enable { get; set; }

        public bool TCT5Enable { get; set; }

        public bool TCT6Enable { get; set; }

        public bool TCTEnable { get; set; }

        public bool TCTExtEnable { get; set; }


        public virtual TrafoCheck TrafoCheck { get; set; }
        public virtual ICollection<HRTSettings> HeatRunTestSettings { get; set; }
        /// <summary>
        /// TrafoCheckDate is a separate nullable date; nothing here keeps it equal to
        /// TrafoCheck.Date.
        /// </summary>
        public DateTime? TrafoCheckDate { get; set; }
        public int TrafoCheckId { get; set; }


        public virtual ICollection<WRResult> WRResults { get; set; }
    }

    /// <summary>
    /// WRResult is one resistance reading. It holds measured and previous resistance, current and
    /// range, up to seven temperatures, and a relative time.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, Date={Date}")]
    public class WRResult {
        /// <summary>
        /// Phase wins whenever it is set. For example, Phase "A" with Connect "1-2" gives "A"; an
        /// empty or null Phase with Connect "1-2" gives "x:1-2"; and if both are empty or null, the
        /// result is null.
        /// </summary>
        public string CaptionGrouping {
            get {
                if (string.IsNullOrEmpty(Phase) && string.IsNullOrEmpty(Connect)) {
                    return null;
                } else if (!string.IsNullOrEmpty(Phase)) {
                    return Phase;
                } else {
                    return "x:" + Connect;
                }
            }
        }

        public string Connect { get; set; }

        public DateTime Date { get; set; }

        public Guid Guid { get; set; }

        #region private fields
        /// <summary>
        /// These backing fields let the setters below store null in place of NaN.
        /// </summary>
        private float? i;
        private float? irange;
        private float? rprevalue;
        private float? rvalue;
        private float? temp1;
        private float? temp2;
        private float? temp3;
        private float? temp4;
        private float? temp5;
        private float? temp6;
        private float? tempExt;
        #endregion private fields

        public float? I {
          get { return i; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              i = null;
            } else { i = value; }
          }
        }

        public int Id { get; set; }

        public float? IRange {
          get { return irange; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              irange = null;
            } else { irange = value; }
          }
        }

        public DateTime LastChangeTime { get; set; }

        public string Phase { get; set; }

        /// <summary>
        /// R and RPre are display strings kept next to RValue and RPreValue; setting one never
        /// updates the other.
        /// </summary>
        public string R { get; set; }

        public string RPre { get; set; }

        public float? RPreValue {
          get { return rprevalue; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              rprevalue = null;
            } else { rprevalue = value; }
          }
        }

        public float? RValue {
          get { return rvalue; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              rvalue = null;
            } else { rvalue = value; }
          }
        }

        public virtual SetupTap SetupTap { get; set; }

        public int SetupTapId { get; set; }

        /// <summary>
        /// Temp1 through Temp6 and TempExt each apply the same NaN-to-null rule on their own, so a
        /// reading with one bad channel keeps the others.
        /// </summary>
        public float? Temp1 {
          get { return temp1; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              temp1 = null;
            } else { temp1 = value; }
          }
        }

        public float? Temp2 {
          get { return temp2; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              temp2 = null;
            } else { temp2 = value; }
          }
        }

        public float? Temp3 {
          get { return temp3; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              temp3 = null;
            } else { temp3 = value; }
          }
        }

        public float? Temp4 {
          get { return temp4; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              temp4 = null;
            } else { temp4 = value; }
          }
        }

        public float? Temp5 {
          get { return temp5; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              temp5 = null;
            } else { temp5 = value; }
          }
        }

        public float? Temp6 {
          get { return temp6; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              temp6 = null;
            } else { temp6 = value; }
          }
        }

        public float? TempExt {
          get { return tempExt; }
          set {
            if (value.HasValue && float.IsNaN(value.Value)) {
              tempExt = null;
            } else { tempExt = value; }
          }
        }

        public string TimeRel { get; set; }

        /// <summary>
        /// UUChannel is a plain int and is never null; it defaults to 0.
        /// </summary>
        public int UUChannel { get; set; }


        public virtual WRHeader WRHeader { get; set; }
        public int WRHeaderId { get; set; }
    }

    /// <summary>
    /// WSPhase is one phase of a winding system, with its caption and its relay code string.
    /// </summary>
    [Serializable, DebuggerDisplay("Id={Id}, RelaisCode={RelaisCode}, Caption={Caption}")]
    public class WSPhase {
        public string Caption { get; set; }

        public Guid Guid { get; set; }

        public int Id { get; set; }

        public int? ImportId { get; set; }

        public DateTime LastChangeTime { get; set; }

        public string RelaisCode { get; set; }


        public virtual WindingSystem WindingSystem { get; set; }

        public int WindingSystemId { get; set; }
    }
}

namespace Peldetix.Toolbox.Database.Common {
    /// <summary>
    /// DatabaseException has the usual constructor set, including the protected SerializationInfo
    /// constructor that rebuilds the exception when it is deserialized.
    /// </summary>
    public class DatabaseException : Exception {
        public DatabaseException() { }
        public DatabaseException(String message) : base(message) { }
        public DatabaseException(String message, Exception innerException) : base(message, innerException) { }
        protected DatabaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
