/*
 * Covers the profile side of the transformer: the Profil row and typed views of taps, vector
 * groups and winding systems, builders for winding systems with numbered taps and for vector
 * groups with one relay configuration per limb, and loading, saving, change tracking and caption
 * upkeep for the tables stored in Profil.xml. Building runs winding system, taps, vector group,
 * relay rows, since each step links to rows made by the one before.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using Peldetix.DataAdapter.Format;

namespace Peldetix.DataAdapter
{
  public partial class Transformer
  {
    #region =====[ Public properties ]===========================================
    /// <summary>
    /// First Profiles row, or null when none is loaded; most members below use it without a null
    /// check.
    /// </summary>
    public TrafoProfilStructure.ProfilesRow Profil
    {
      get
      {
        try
        {
          return _structure.Profiles[0];
        }
        catch { }
        return null;
      }
    }

    public String ProfileFileName { get { return "Profil.xml"; } }
    /// <summary>
    /// Profil.xml inside TransformerFolder, used by every profile load and save.
    /// </summary>
    public String ProfileFilePath { get { return Path.Combine(TransformerFolder, ProfileFileName); } }

    /// <summary>
    /// Current rows only, as Select() with no arguments returns them; the same applies to the two
    /// properties below.
    /// </summary>
    public TrafoProfilStructure.SetupTapsRow[] SetupTaps
    {
      get { return (TrafoProfilStructure.SetupTapsRow[])_structure.SetupTaps.Select(); }
    }

    public TrafoProfilStructure.VectorGroupsRow[] VectorGroups
    {
      get { return (TrafoProfilStructure.VectorGroupsRow[])_structure.VectorGroups.Select(); }
    }

    public TrafoProfilStructure.WindingSystemRow[] WindingSystems
    {
      get { return (TrafoProfilStructure.WindingSystemRow[])_structure.WindingSystem.Select(); }
    }
    #endregion

    #region =====[ puzzled public Functions ] ====================================
    /// <summary>
    /// Works on the given profile row's vector groups. FakVRTR is filled from the winding
    /// combination and standard when it is null or 0, and the caption when it is null or empty.
    /// </summary>
    public static void ValidateVectorGroup(TrafoProfilStructure.ProfilesRow profile)
    {
      foreach (TrafoProfilStructure.VectorGroupsRow vect in profile.GetVectorGroupsRows())
      {
        if (vect.IsFakVRTRNull() || vect.FakVRTR == 0)
          vect.FakVRTR = ProfilTypes.GetTrafoCombination(vect.WindingCombi, vect.ProfilesRow.Standard).FakTR2VR;
        if (vect.IsCaptionNull() || vect.Caption == "")
          vect.Caption = String.Format("{0} {1}{2}{3}", clStandard.Get(profile.Standard).GetNameWs(vect.WindingSystemRowByWindingSystem_VectorGroups1.WindingSystem),
                                                        vect.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe,
                                                        vect.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe,
                                                        vect.VectorGroup);
      }
    }
    #endregion

    #region =====[ public functions ] ============================================
    public void AddTaps(TrafoProfilStructure.WindingSystemRow WS, Int32 FirstTap, Int32 LastTap)
    {
      // A reversed range collapses to the single tap FirstTap. Labels at or below zero are plain
      // and positive ones get '+'. Example: -1..1 gives '-1', '0', '+1'.
      LastTap = Math.Max(FirstTap, LastTap);
      for (int iTapId = FirstTap; iTapId <= LastTap; iTapId++)
      {
        AddTap(WS, iTapId <= 0 ? iTapId.ToString() : "+" + iTapId, 0, 0, 0);
      }
    }

    public TrafoProfilStructure.VectorGroupsRow AddVectorGroup()
    {
      TrafoProfilStructure.VectorGroupsRow drVectorGroup = _structure.VectorGroups.NewVectorGroupsRow();
      drVectorGroup.ProfilesRow = Profil;
      _structure.VectorGroups.AddVectorGroupsRow(drVectorGroup);
      return drVectorGroup;
    }

    /// <summary>
    /// Makes a primary and a secondary winding system with the same tap range, then the vector
    /// group joining them.
    /// </summary>
    public TrafoProfilStructure.VectorGroupsRow AddVectorGroup(String Schaltgruppe1, String Schaltgruppe2,
                                                                 ProfilTypes.VectorGroups VectorGroup, String Utest, int FirstTap, int LastTap)
    {
      TrafoProfilStructure.WindingSystemRow drWS1 = AddWindingSystem(Schaltgruppe1, WS.Primary, FirstTap, LastTap);
      TrafoProfilStructure.WindingSystemRow drWS2 = AddWindingSystem(Schaltgruppe2, WS.Secondary, FirstTap, LastTap);
      return AddVectorGroup(drWS1, drWS2, VectorGroup, Utest);
    }

    /// <summary>
    /// The caption joins the standard's name for the secondary side with both groups and the vector
    /// group, e.g. 'S Dyn11' for 'S', 'D', 'yn' and 11.
    /// </summary>
    public TrafoProfilStructure.VectorGroupsRow AddVectorGroup(TrafoProfilStructure.WindingSystemRow WS1, TrafoProfilStructure.WindingSystemRow WS2,
                                        ProfilTypes.VectorGroups VectorGroup, String Utest)
    {
      ProfilTypes.TrafoCombinations tc = ProfilTypes.GetTrafoCombination(WS1.Schaltgruppe, WS2.Schaltgruppe, Profil.Standard);
      TrafoProfilStructure.VectorGroupsRow drVectorGroup = _structure.VectorGroups.NewVectorGroupsRow();
      String TextWS2 = clStandard.Get(Profil.Standard).GetNameWs(WS2.WindingSystem);
      drVectorGroup.ProfilesRow = Profil;
      drVectorGroup.WindingSystemRowByWindingSystem_VectorGroups = WS1;
      drVectorGroup.WindingSystemRowByWindingSystem_VectorGroups1 = WS2;
      drVectorGroup.FakVRTR = tc.FakTR2VR;
      drVectorGroup.Kennzahl = VectorGroup;
      drVectorGroup.TRUtest = Utest;
      drVectorGroup.Caption = String.Format("{0} {1}{2}{3}", TextWS2, WS1.Schaltgruppe, WS2.Schaltgruppe, VectorGroup);
      _structure.VectorGroups.AddVectorGroupsRow(drVectorGroup);

      // Relay rows are built after the vector group row is added, since they link to it.
      AddVectorGroupRelais(drVectorGroup);
      return drVectorGroup;
    }

    public TrafoProfilStructure.WindingSystemRow AddWindingSystem(String Schaltgruppe, DataAdapter.WS ws)
    {
      return AddWindingSystem(Schaltgruppe, ws, 0, 0);
    }

    /// <summary>
    /// XLateDtoD is applied to the group before it is stored; Material 234.5 and TRef 25 are fixed
    /// defaults, and the taps are added once the row exists.
    /// </summary>
    public TrafoProfilStructure.WindingSystemRow AddWindingSystem(String Schaltgruppe, DataAdapter.WS ws, Int32 FirstTap, Int32 LastTap)
    {
      TrafoProfilStructure.WindingSystemRow drWS = _structure.WindingSystem.NewWindingSystemRow();
      drWS.Schaltgruppe = TrafoProfilStructure.XLateDtoD(Schaltgruppe);
      drWS.ProfilesRow = Profil;
      drWS.Material = 234.5f;
      drWS.TRef = 25;
      drWS.WS = System.Convert.ToInt16(ws);
      _structure.WindingSystem.AddWindingSystemRow(drWS);

      AddTaps(drWS, FirstTap, LastTap);
      return drWS;
    }

    /// <summary>
    /// Unassigned winding system (WS.No) with an empty group and the single tap '0'.
    /// </summary>
    public TrafoProfilStructure.WindingSystemRow AddWindingSystem()
    {
      return AddWindingSystem(String.Empty, WS.No, 0, 0);
    }

    public TrafoProfilStructure.WSPhaseRow AddWSPhases(TrafoProfilStructure.WindingSystemRow WS, String Phase, String Connect, String Caption)
    {
      return _structure.WSPhase.AddWSPhaseRow(WS, Connect, Caption, Phase);
    }

    /// <summary>
    /// Covers the same five tables as CheckInProfil and RejectProfileChanges; relay configurations
    /// are not checked.
    /// </summary>
    public Boolean ChangedProfil()
    {
      if (TableChanged(_structure.Profiles) ||
        TableChanged(_structure.WindingSystem) ||
        TableChanged(_structure.WSPhase) ||
        TableChanged(_structure.SetupTaps) ||
        TableChanged(_structure.VectorGroups))
        return true;
      return false;
    }

    public void CheckInProfil()
    {
      _structure.Profiles.AcceptChanges();
      _structure.WindingSystem.AcceptChanges();
      _structure.WSPhase.AcceptChanges();
      _structure.SetupTaps.AcceptChanges();
      _structure.VectorGroups.AcceptChanges();
    }

    /// <summary>
    /// Löschen des Profils aller untergeordneten Tabellen werden automatisch gelöscht
    /// und auch die Dateien im Verzeichnis.
    /// </summary>
    public void DeleteProfile()
    {
      // The whole transformer folder is cleared and removed before the row is deleted.
      if (Profil != null)
      {
        DeleteProfileDir(TransformerFolder);
        Profil.Delete();
      }
    }

    /// <summary>
    /// Relay configurations go before vector groups, and winding systems last; the profile row
    /// stays.
    /// </summary>
    public void DeloadMainTables()
    {
      _structure.VGRelaisConfs.Clear();
      _structure.SetupTaps.Clear();
      _structure.VectorGroups.Clear();
      _structure.WindingSystem.Clear();
    }

    public TrafoProfilStructure.SetupTapsRow GetTap(Int32 TapId)
    {
      try
      {
        String strFilter = Select(_structure.SetupTaps.SetupTapsIdColumn, TapId);
        return (TrafoProfilStructure.SetupTapsRow)_structure.SetupTaps.Select(strFilter)[0];
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Null when the side has no winding system or no tap with that label.
    /// </summary>
    public TrafoProfilStructure.SetupTapsRow GetTap(WS Side, String Bez)
    {
      try
      {
        TrafoProfilStructure.WindingSystemRow ws = GetWindingSystem(Side);
        String strFilter = Select(new DataColumn[] { _structure.SetupTaps.WindingSystemIdColumn, _structure.SetupTaps.BezeichnungColumn }, new Object[] { ws.WindingSystemId, Bez });
        TrafoProfilStructure.SetupTapsRow[] tree = (TrafoProfilStructure.SetupTapsRow[])_structure.SetupTaps.Select(strFilter);
        return (TrafoProfilStructure.SetupTapsRow)_structure.SetupTaps.Select(strFilter)[0];
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Returns null instead of throwing when the lookup fails, for example on a null argument.
    /// </summary>
    public TrafoProfilStructure.SetupTapsRow[] GetTaps(TrafoProfilStructure.WindingSystemRow WS)
    {
      try
      {
        String strFilter = Select(_structure.SetupTaps.WindingSystemIdColumn, WS.WindingSystemId);
        return (TrafoProfilStructure.SetupTapsRow[])_structure.SetupTaps.Select(strFilter);
      }
      catch { }
      return null;
    }

    public TrafoProfilStructure.VectorGroupsRow GetVectorGroup(Int32 id)
    {
      try
      {
        String Filter = Select(_structure.VectorGroups.VectorGroupIdColumn, id);
        return (TrafoProfilStructure.VectorGroupsRow)_structure.VectorGroups.Select(Filter)[0];
      }
      catch { }
      return null;
    }

    /// <summary>
    /// First vector group whose secondary winding system is the given one, or null.
    /// </summary>
    public TrafoProfilStructure.VectorGroupsRow GetVectorGroup(TrafoProfilStructure.WindingSystemRow SecWinding)
    {
      try
      {
        String strFilter = Select(_structure.VectorGroups.WindingSystemId2Column, SecWinding.WindingSystemId);
        return (TrafoProfilStructure.VectorGroupsRow)_structure.VectorGroups.Select(strFilter)[0];
      }
      catch { }
      return null;
    }

    public TrafoProfilStructure.VGRelaisConfsRow[] GetVectorGroupRelais(TrafoProfilStructure.VectorGroupsRow Vector)
    {
      return (TrafoProfilStructure.VGRelaisConfsRow[])_structure.VGRelaisConfs.Select(Select(_structure.VGRelaisConfs.VectorGroupIdColumn, Vector.VectorGroupId));
    }

    /// <summary>
    /// Throws when no winding system has this id, unlike the WS overload below, which returns null.
    /// </summary>
    public TrafoProfilStructure.WindingSystemRow GetWindingSystem(Int32 Id)
    {
      return (TrafoProfilStructure.WindingSystemRow)_structure.WindingSystem.Select(Select(_structure.WindingSystem.WindingSystemIdColumn, Id))[0];
    }

    public TrafoProfilStructure.WindingSystemRow GetWindingSystem(DataAdapter.WS ws)
    {
      try
      {
        return (TrafoProfilStructure.WindingSystemRow)_structure.WindingSystem.Select(Select(_structure.WindingSystem.WSColumn, (int)ws))[0];
      }
      catch { }
      return null;
    }

    /// <summary>
    /// Die Exceptions müssen Sie fangen
    /// </summary>
    public void LoadProfil()
    {
      LoadProfil(ProfileFilePath);
    }

    /// <summary>
    /// Die Exceptions müssen Sie fangen
    /// </summary>
    public void LoadProfil(string file)
    {
      // Missing FakVRTR and caption values of the loaded vector groups are filled in right after
      // loading.
      XMLParser.LoadXML(file, ProfilTables, _structure);
      this.ValidateVectorGroup();
    }

    /// <summary>
    /// Loads only the profile row; if Caption2 is empty, the child tables are loaded long enough to
    /// set it and then unloaded.
    /// </summary>
    public void LoadProfil_Prof()
    {
      XMLParser.LoadXML(ProfileFilePath, ProfilTablesMainTable1, _structure);
      if (Profil != null && String.IsNullOrEmpty(Profil.Caption2))
      {
        LoadProfil_WSGVST();
        DeloadMainTables();
      }
    }

    /// <summary>
    /// Loads the tables below the profile row, then refreshes Caption2 and fills missing vector
    /// group values.
    /// </summary>
    public void LoadProfil_WSGVST()
    {
      XMLParser.LoadXML(ProfileFilePath, ProfilTablesMainTable2, _structure);
      UpdateProfilCaption();
      this.ValidateVectorGroup();
    }

    public void RejectProfileChanges()
    {
      _structure.Profiles.RejectChanges();
      _structure.WindingSystem.RejectChanges();
      _structure.WSPhase.RejectChanges();
      _structure.SetupTaps.RejectChanges();
      _structure.VectorGroups.RejectChanges();
    }

    /// <summary>
    /// Caption2 is refreshed before Profil.xml is written with the profile row as root.
    /// </summary>
    public void SaveProfil()
    {
      UpdateProfilCaption();
      XMLParser.WriteXML(ProfileFilePath, ProfilTables, Profil);
    }

    /// <summary>
    /// A Caption2 of 'CT' is left alone; otherwise it is set to Caption.
    /// </summary>
    public void UpdateProfilCaption()
    {
      StringBuilder text = new StringBuilder();
      if (Profil.Caption2 == "CT")
      {
        return;
      }
      Profil.Caption2 = "";
      Profil.Caption2 = Profil.Caption;
    }

    /// <summary>
    /// Old relay rows of the vector group are deleted before the new ones are added, so each limb
    /// ends up with exactly one row.
    /// </summary>
    public void UpdateVectorGroupRelais(TrafoProfilStructure.VectorGroupsRow Vector)
    {
      foreach (TrafoProfilStructure.VGRelaisConfsRow vg in GetVectorGroupRelais(Vector))
        vg.Delete();
      AddVectorGroupRelais(Vector);
    }

    #endregion

    #region =====[ private Functions ] ===========================================
    private void AddTap(TrafoProfilStructure.WindingSystemRow WS, String Bezeichnung, Single Unom, Single Inom, Single Rnom)
    {
      _structure.SetupTaps.AddSetupTapsRow(WS, Bezeichnung, Unom, Inom, Rnom);
    }

    /// <summary>
    /// One relay configuration per limb of the winding combination of both sides and the profile's
    /// standard.
    /// </summary>
    private void AddVectorGroupRelais(TrafoProfilStructure.VectorGroupsRow Vector)
    {
      ProfilTypes.TrafoCombinations tc = ProfilTypes.GetTrafoCombination(Vector.WSPrimary.Schaltgruppe, Vector.WSSecondary.Schaltgruppe, Vector.ProfilesRow.Standard);
      DataAdapter.Standards standard = Vector.ProfilesRow.Standard;
      int n;

      // An unknown vector group ('?') gets 'unknown' for every limb instead of a derived entry.
      if (Vector.VectorGroup == "?")
      {
        for (n = 0; n < tc.WindingCombi.Limbs; n++)
          _structure.VGRelaisConfs.AddVGRelaisConfsRow(Vector, ProfilTypes.Phases[n], "unknown");
        return;
      }

      // Each limb's entry depends on its phase, the relay combination, the standard and the WS
      // values of both winding systems.
      RelaisCombination RelaisCombi = ProfilTypes.GetRelaisCombination(tc, ProfilTypes.VectorGroups.Get(Vector.VectorGroup));
      for (n = 0; n < tc.WindingCombi.Limbs; n++)
      {
        String RelaisLimb1 = ProfilTypes.GetRelaisConfig(ProfilTypes.Phases[n], RelaisCombi, standard,
                                             (DataAdapter.WS)Vector.WindingSystemRowByWindingSystem_VectorGroups.WS,
                                             (DataAdapter.WS)Vector.WindingSystemRowByWindingSystem_VectorGroups1.WS);
        _structure.VGRelaisConfs.AddVGRelaisConfsRow(Vector, ProfilTypes.Phases[n], RelaisLimb1);
      }
    }

    private void DeleteProfileDir(String strDirectory)
    {
      ClearDirectory(strDirectory);
    }

    /// <summary>
    /// Same filling as the static overload for this instance's vector groups; captions use this
    /// profile's standard.
    /// </summary>
    private void ValidateVectorGroup()
    {
      foreach (TrafoProfilStructure.VectorGroupsRow vect in VectorGroups)
      {
        if (vect.IsFakVRTRNull() || vect.FakVRTR == 0)
          vect.FakVRTR = ProfilTypes.GetTrafoCombination(vect.WindingCombi, vect.ProfilesRow.Standard).FakTR2VR;
        if (vect.IsCaptionNull() || vect.Caption == "")
          vect.Caption = String.Format("{0} {1}{2}{3}", clStandard.Get(Profil.Standard).GetNameWs(vect.WindingSystemRowByWindingSystem_VectorGroups1.WindingSystem),
                                                        vect.WindingSystemRowByWindingSystem_VectorGroups.Schaltgruppe,
                                                        vect.WindingSystemRowByWindingSystem_VectorGroups1.Schaltgruppe,
                                                        vect.VectorGroup);
      }
    }
    #endregion
  }

}
