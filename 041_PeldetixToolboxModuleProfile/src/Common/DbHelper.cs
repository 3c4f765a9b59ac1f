/*
 * Writes a new transformer profile and all its child rows to the database through one context and
 * a single save: winding systems, a default phase for each winding, setup taps, vector groups
 * between winding pairs and relay configurations for each limb. SaveNewProfileData drives the
 * whole process. It passes the shared context and an importId counter by ref into
 * CreateVectorGroup and CreateRelayConfigurations, so each new entity takes the next number.
 * Nothing reaches the database until LongTimeoutSaver.SaveAsync runs at the end.
 * CreateRelayConfigurationsAsync reuses the relay step for a vector group that is already saved,
 * in its own context.
 */
namespace Peldetix.Toolbox.Module.Profile.Common
{
  using System;
  using System.Collections.Generic;
  using System.Data.Entity;
  using System.Globalization;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows;
  using Database;
  using Database.Entities;
  using Database.Queries;
  using DataAdapter;
  using DataAdapter.Misc;
  using static DataAdapter.ProfilTypes;
  using GalaSoft.MvvmLight.Messaging;
  using Library.Device;
  using Library.Helpers;
  using Library.MVVM.CommonMessages;
  using Library.MVVM.Extended;
  using log4net;
  using Peldetix.Toolbox.Module.Profile.ViewModel;

  internal static class DbHelper
  {
    private static readonly ILog log = LogManager.GetLogger(typeof(DbHelper));

    /// <summary>
    /// Checks if a trafo-header with the specified test voltage(Uoc, Usc, ...) exists in the profile version identified by the trafo check id
    /// </summary>
    public static async Task<bool> CheckTrHeaderWithThisVoltageAsync(int trafoCheckId, string voltageExpr)
    {
      using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
      {
        // Filters the headers to the given check, then yields true as soon as one has a test
        // voltage equal to voltageExpr under an OrdinalIgnoreCase comparison; a check with no
        // headers gives false.
        return
          await context.TRHeaders.Where(h => h.TrafoCheckId == trafoCheckId)
            .AnyAsync(h => h.Testvoltage.Equals(voltageExpr, StringComparison.OrdinalIgnoreCase));
      }
    }

    private static async Task<IEnumerable<TRHeader>> GetTrHeadersAsync(int trafoCheckId)
    {
      using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
      {
        // ToListAsync runs the query before the using block disposes the context, so the returned
        // headers are already loaded; they are matched through the TrafoCheck navigation property.
        return
          await context.TRHeaders.Where(h => h.TrafoCheck.Id == trafoCheckId).ToListAsync();
      }
    }

    /// <summary>
    /// Fills the passed profile from the dialog, adds it and its children to one context, saves
    /// once, reloads it and asks navigation to select it. Only entity validation failures are
    /// caught, and they become an error dialog; any other exception reaches the caller.
    /// </summary>
    public static async Task SaveNewProfileData(Profile profile, ProfileSettingsDialogViewModel model)
    {
      log.Info($"Saving new profile {model.ProfileName}");
      try
      {
        // Separate counter for setup tap ImportIds, starting at 0 and shared by ref across all
        // windings.
        int setUpTapId = 0;
        var std = GetStandard(model);
        using (ToolboxDatabaseEntities context = new ToolboxDatabaseEntities())
        {
          profile.Name = model.ProfileName;
          profile.AddInfoTrafoSN = model.SerialNumber;
          profile.AddInfoTrafoLocation = model.Location;
          profile.Creator = Environment.UserName;
          profile.Owner = Environment.MachineName;
          profile.Guid = GuidHandler.NewGuid();
          profile.LastChangeTime = DateTime.Now;
          profile.ProfileGroupId = null;
          profile.IsTemplate = model.IsTemplate;
          profile.Std = (short)std;
          // The profile takes ImportId 2; every later winding, phase, vector group and relay
          // configuration takes the next number from this same counter.
          int importId = 1;
          profile.ImportId = ++importId;
          context.Profiles.Add(profile);
          int materialTempIndex = 0;
          // Stays 0 when the temperature index table is empty; otherwise it becomes the Id of the
          // row whose code is cu, ignoring case.
          if (context.MaterialTempIndexes.Any())
          {
            materialTempIndex = context.MaterialTempIndexes.First(t =>
              t.Code.Equals("cu", StringComparison.OrdinalIgnoreCase)).Id;
          }

          // Windings are handled in grid order, and the first invalid entry ends the loop, so no
          // later row is saved even if it is valid.
          foreach (WindingSettingsWrapper windingObject in model.Windings)
          {
            // We use the isValid flag to detect, if we have some settings in the grid or not
            if (!windingObject.IsValid)
              break;
            var windingSystem = new WindingSystem
            {
              Profile = profile,
              WSystem = windingObject.WindingDescription,
              WS = (short)windingObject.WS,
              TCMaterial = materialTempIndex,
              WRRange = "10A",
              Guid = Guid.NewGuid(),
              LastChangeTime = DateTime.Now,
              ImportId = ++importId,
            };
            // The terminal names depend on the profile's standard, which must already have been
            // set on the profile above.
            windingSystem.TermNames = GetDefaultTerminalNames(profile, windingSystem.WS);
            context.WindingSystems.Add(windingSystem);

            // Default WSPhase
            var wsPhase = new WSPhase
            {
              WindingSystem = windingSystem,
              RelaisCode = string.Empty,
              Caption = string.Empty,
              Guid = Guid.NewGuid(),
              LastChangeTime = DateTime.Now,
              ImportId = ++importId,
            };
            context.WSPhases.Add(wsPhase);

            // The tap counter goes by ref, so numbering carries on from the previous winding's
            // taps.
            CreateSetupTapsObjects(context, windingSystem, windingObject, ref setUpTapId);

            // A winding numbered above 1 gets one vector group with each winding of lower WS; for
            // example, WS 3 pairs with WS 1 and with WS 2.
            if (windingObject.WS > 1)
            {
              foreach (var w in model.Windings.Where(w => w.WS < windingObject.WS))
                CreateVectorGroup(profile, std, context, ref importId, windingObject, w, windingSystem);
            }
          }

          // Nothing added above reaches the database before this call.
          await LongTimeoutSaver.SaveAsync(context);

          // Refreshes the profile from the store after saving, before it is sent in the navigation
          // message.
          await context.Entry(profile).ReloadAsync();

          Messenger.Default.Send(new NavigationMessage(profile, null, NavigationTarget.Profiles, NavigationAction.Select));
        }
      }
      catch (System.Data.Entity.Validation.DbEntityValidationException e)
      {
        Messenger.Default.Send(new ErrorDialogMessage(Peldetix.Toolbox.Database.Common.Helpers.GetValidationErrorMessage(e)));
      }
    }

    /// <summary>
    /// Builds a vector group from the lower winding to the higher one, together with its relay
    /// configurations; it returns without adding anything when FindTrafoCombination gives null for
    /// this pair and standard.
    /// </summary>
    private static void CreateVectorGroup(
      Profile profile,
      DataAdapter.Standards std,
      ToolboxDatabaseEntities context,
      ref int importId,
      WindingSettingsWrapper windingObject2nd,
      WindingSettingsWrapper windingObject1st,
      WindingSystem windingSystemSecond)
    {
      // Local holds entities added to this context but not yet saved, so the lower winding must
      // have been added earlier in the caller's loop.
      WindingSystem windingSystemFirst = context.WindingSystems.Local.First(x => x.WS == windingObject1st.WS);
      string windingDescription1st = windingObject1st.WindingDescription;
      string windingDescription2nd = windingObject2nd.WindingDescription;
      string vectorSelectionValue2nd = windingObject2nd.VectorSelectionValue;
      string voltageSelectionValue = windingObject2nd.VoltageSelectionValue;
      TrafoCombinations trafoCombi = ProfilTypes.FindTrafoCombination(windingDescription1st, windingDescription2nd, std);
      if (trafoCombi is null)
        return;  // Ignore
      try
      {
        // When the lower winding is not the first one, both values are read as clock numbers and
        // the upper value is made relative to the lower one.
        if (windingObject1st.WS > 1)
        {
          vectorSelectionValue2nd = CalculateVectorValue(windingObject1st.VectorSelectionValue, vectorSelectionValue2nd);
        }

        VectorGroup vg = new VectorGroup
        {
          Profile = profile,
          WindingSystem = windingSystemFirst,
          WindingSystem_1 = windingSystemSecond,
          VectorGroupDescription = vectorSelectionValue2nd,
          TRUTest = voltageSelectionValue,
          FakVRTR = trafoCombi.FakTR2VR,
          Caption = windingDescription1st + windingDescription2nd + vectorSelectionValue2nd,
          Guid = Guid.NewGuid(),
          LastChangeTime = DateTime.Now,
          ImportId = ++importId
        };
        CreateRelayConfigurations(std, context, ref importId, trafoCombi, vg);
        context.VectorGroups.Add(vg);
      }
      catch (Exception ex)
      {
        // A failure while building the group is logged as a warning instead of failing the whole
        // profile save.
        log.Warn("Failed to save vector group, message: " + ex.Message, ex);
      }
    }

    /// <summary>
    /// Adds relay configurations to a vector group that is already saved. It loads the group again
    /// in a fresh context together with the profile and both windings, which supply the standard
    /// and the winding pair.
    /// </summary>
    public static async Task CreateRelayConfigurationsAsync(VectorGroup vg)
    {
      log.Info($"Creating relay configurations for vector group {vg.Caption}");
      using (var context = new ToolboxDatabaseEntities())
      {
        var group = await context.VectorGroups.Include(x => x.VGRelaisConfigs).Include(x => x.Profile)
          .Include(x => x.WindingSystem).Include(x => x.WindingSystem_1).SingleAsync(x => x.Id == vg.Id);
        // New configurations continue numbering after the group's own ImportId, or after 10 when
        // it has none; for three limbs, 10 gives 11, 12 and 13.
        int importId = group.ImportId ?? 10;
        var std = (DataAdapter.Standards)group.Profile.Std;
        TrafoCombinations trafoCombi =
          ProfilTypes.FindTrafoCombination(group.WindingSystem.WSystem, group.WindingSystem_1.WSystem, std);
        CreateRelayConfigurations(std, context, ref importId, trafoCombi, group);
        int numRows = await LongTimeoutSaver.SaveAsync(context);
        log.Info($"Created relay configurations for vector group {vg.Caption}, affected rows {numRows}");
      }
    }


    private static void CreateRelayConfigurations(
      DataAdapter.Standards std,
      ToolboxDatabaseEntities context,
      ref int importId,
      TrafoCombinations trafoCombi,
      VectorGroup vectorGroup)
    {
      // Adds one relay configuration per limb, with Phases[i] naming that limb's phase; when the
      // description resolves to an unknown group, the loop stops there.
      for (int i = 0; i < trafoCombi.Limbs; i++)
      {
        VectorGroups vecto = VectorGroups.Get(vectorGroup.VectorGroupDescription);
        if (vecto.isUnk)
          break;
        // get the combination chiffre for limb i and and the given combination
        RelaisCombination rc = ProfilTypes.GetRelaisCombination(trafoCombi, vecto);
        string relaisCode = ProfilTypes.GetRelaisConfig(ProfilTypes.Phases[i], rc, std, (DataAdapter.WS)vectorGroup.WindingSystem.WS, (DataAdapter.WS)vectorGroup.WindingSystem_1.WS);
        VGRelaisConfig vgRelaisConfig = new VGRelaisConfig
        {
          VectorGroup = vectorGroup,
          RelaisConfig = relaisCode,
          Phase = ProfilTypes.Phases[i].ToString(CultureInfo.InvariantCulture),
          Guid = Guid.NewGuid(),
          LastChangeTime = DateTime.Now,
          ImportId = ++importId,
        };
        context.VGRelaisConfigs.Add(vgRelaisConfig);
      }
    }

    /// <summary>
    /// Gives the secondary clock number relative to the primary, wrapped into 0 to 11. Primary 1
    /// and secondary 11 give (11 - 1 + 12) % 12 = 10, and primary 5 with secondary 1 gives 8. A "?"
    /// on either side returns "?", and any other non-number makes int.Parse throw.
    /// </summary>
    private static string CalculateVectorValue(string primValue, string secValue)
    {
      if (primValue == "?" || secValue == "?")
        return "?";
      int primVector = int.Parse(primValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
      int secVector = int.Parse(secValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
      int result = (secVector - primVector + 12) % 12;
      return result.ToString();
    }

    /// <summary>
    /// Reads the standard chosen by the user on the profile settings dialog.
    /// </summary>
    /// <param name="dialogViewModel">The view model from the profile settings dialog</param>
    private static DataAdapter.Standards GetStandard(ProfileSettingsDialogViewModel dialogViewModel)
    {
      // SelectedStandard indexes the dialog's list of names, and any name other than the three
      // listed falls back to IEC.
      switch (dialogViewModel.Standards[dialogViewModel.SelectedStandard])
      {
      case "IEC":
        return DataAdapter.Standards.IEC;
      case "ANSI":
        return DataAdapter.Standards.ANSI;
      case "Australian":
        return DataAdapter.Standards.Australian;
      default:
        return DataAdapter.Standards.IEC;
      }
    }

    private static string GetDefaultTerminalNames(Profile profile, short ws)
    {
      IDictionary<int, string> defaultTermNameList = CombinationFactory.GetDefaultTerminalNames((DataAdapter.Standards)profile.Std, (DataAdapter.WS)ws);
      // The values are joined with semicolons in the dictionary's enumeration order.
      return string.Join(";", defaultTermNameList.Values);
    }

    private static void CreateSetupTapsObjects(ToolboxDatabaseEntities context, WindingSystem windingSystem, WindingSettingsWrapper windingObject, ref int setupTapId)
    {
      // Each tap info of the winding type becomes one SetupTap, which takes the current counter
      // value before the counter is incremented.
      foreach (WindingTypeModel.TapInfo tapInfo in windingObject.WindingType.GetTapInfos())
      {
        SetupTap setupTapEntry = new SetupTap
        {
          Description = tapInfo.Description,
          WindingSystem = windingSystem,
          Guid = Guid.NewGuid(),
          LastChangeTime = DateTime.Now,
          ImportId = setupTapId++,
          Unom = tapInfo.UNom,
          Rnom = tapInfo.RNom,
          Inom = tapInfo.INom,
        };
        context.SetupTaps.Add(setupTapEntry);
      }
    }
  }
}
