namespace MelriNo.Recording.Forms
{
  using System;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class Texts
  {
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Texts()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (object.ReferenceEquals(resourceMan, null))
        {
          global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Recording.Forms.Texts", typeof(Texts).Assembly);
          resourceMan = temp;
        }
        return resourceMan;
      }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }

    internal static string DataExport
    {
      get
      {
        return ResourceManager.GetString("DataExport", resourceCulture);
      }
    }

    internal static string DataFormat
    {
      get
      {
        return ResourceManager.GetString("DataFormat", resourceCulture);
      }
    }

    internal static string DateTime
    {
      get
      {
        return ResourceManager.GetString("DateTime", resourceCulture);
      }
    }

    internal static string DefaultFavName
    {
      get
      {
        return ResourceManager.GetString("DefaultFavName", resourceCulture);
      }
    }

    internal static string EdExport
    {
      get
      {
        return ResourceManager.GetString("EdExport", resourceCulture);
      }
    }

    internal static string EdFilter
    {
      get
      {
        return ResourceManager.GetString("EdFilter", resourceCulture);
      }
    }

    internal static string FavAddCaption
    {
      get
      {
        return ResourceManager.GetString("FavAddCaption", resourceCulture);
      }
    }

    internal static string FavAddName
    {
      get
      {
        return ResourceManager.GetString("FavAddName", resourceCulture);
      }
    }

    internal static string FavDelete
    {
      get
      {
        return ResourceManager.GetString("FavDelete", resourceCulture);
      }
    }

    internal static string FavoriteManagerCaption
    {
      get
      {
        return ResourceManager.GetString("FavoriteManagerCaption", resourceCulture);
      }
    }

    internal static string FavRename
    {
      get
      {
        return ResourceManager.GetString("FavRename", resourceCulture);
      }
    }

    internal static string FavShow
    {
      get
      {
        return ResourceManager.GetString("FavShow", resourceCulture);
      }
    }

    internal static string FmdAdd
    {
      get
      {
        return ResourceManager.GetString("FmdAdd", resourceCulture);
      }
    }

    internal static string FourDecimal
    {
      get
      {
        return ResourceManager.GetString("FourDecimal", resourceCulture);
      }
    }

    internal static string GvfFileFilter
    {
      get
      {
        return ResourceManager.GetString("GvfFileFilter", resourceCulture);
      }
    }

    internal static string GvfRecordingChanged
    {
      get
      {
        return ResourceManager.GetString("GvfRecordingChanged", resourceCulture);
      }
    }

    internal static string GvfSaveChanges
    {
      get
      {
        return ResourceManager.GetString("GvfSaveChanges", resourceCulture);
      }
    }

    internal static string GvfUnnamed
    {
      get
      {
        return ResourceManager.GetString("GvfUnnamed", resourceCulture);
      }
    }

    internal static string ManageRecordings
    {
      get
      {
        return ResourceManager.GetString("ManageRecordings", resourceCulture);
      }
    }

    internal static string OneDecimal
    {
      get
      {
        return ResourceManager.GetString("OneDecimal", resourceCulture);
      }
    }

    internal static string RdCaption
    {
      get
      {
        return ResourceManager.GetString("RdCaption", resourceCulture);
      }
    }

    internal static string RdChannel
    {
      get
      {
        return ResourceManager.GetString("RdChannel", resourceCulture);
      }
    }

    internal static string RdChannelAll
    {
      get
      {
        return ResourceManager.GetString("RdChannelAll", resourceCulture);
      }
    }

    internal static string RdChannelNo
    {
      get
      {
        return ResourceManager.GetString("RdChannelNo", resourceCulture);
      }
    }

    internal static string RdChannelOne
    {
      get
      {
        return ResourceManager.GetString("RdChannelOne", resourceCulture);
      }
    }

    internal static string RdChannelOption
    {
      get
      {
        return ResourceManager.GetString("RdChannelOption", resourceCulture);
      }
    }

    internal static string RdDisplay
    {
      get
      {
        return ResourceManager.GetString("RdDisplay", resourceCulture);
      }
    }

    internal static string RdMarker
    {
      get
      {
        return ResourceManager.GetString("RdMarker", resourceCulture);
      }
    }

    internal static string RdText
    {
      get
      {
        return ResourceManager.GetString("RdText", resourceCulture);
      }
    }

    internal static string RdTime1
    {
      get
      {
        return ResourceManager.GetString("RdTime1", resourceCulture);
      }
    }

    internal static string RfdCaption
    {
      get
      {
        return ResourceManager.GetString("RfdCaption", resourceCulture);
      }
    }

    internal static string RfdName
    {
      get
      {
        return ResourceManager.GetString("RfdName", resourceCulture);
      }
    }

    internal static string RiChannelCountMask1
    {
      get
      {
        return ResourceManager.GetString("RiChannelCountMask1", resourceCulture);
      }
    }

    internal static string RiChannelCountMask2
    {
      get
      {
        return ResourceManager.GetString("RiChannelCountMask2", resourceCulture);
      }
    }

    internal static string RiChannelMask
    {
      get
      {
        return ResourceManager.GetString("RiChannelMask", resourceCulture);
      }
    }

    internal static string RiFloat32Value
    {
      get
      {
        return ResourceManager.GetString("RiFloat32Value", resourceCulture);
      }
    }

    internal static string RiFloat64Value
    {
      get
      {
        return ResourceManager.GetString("RiFloat64Value", resourceCulture);
      }
    }

    internal static string RiGeneral
    {
      get
      {
        return ResourceManager.GetString("RiGeneral", resourceCulture);
      }
    }

    internal static string RiInt32BitValue
    {
      get
      {
        return ResourceManager.GetString("RiInt32BitValue", resourceCulture);
      }
    }

    internal static string RiInt64BitValue
    {
      get
      {
        return ResourceManager.GetString("RiInt64BitValue", resourceCulture);
      }
    }

    internal static string RiIsochronousMask
    {
      get
      {
        return ResourceManager.GetString("RiIsochronousMask", resourceCulture);
      }
    }

    internal static string RiMeasuredChannels
    {
      get
      {
        return ResourceManager.GetString("RiMeasuredChannels", resourceCulture);
      }
    }

    internal static string RiNoTimeAvailable
    {
      get
      {
        return ResourceManager.GetString("RiNoTimeAvailable", resourceCulture);
      }
    }

    internal static string RiRecordingInformation
    {
      get
      {
        return ResourceManager.GetString("RiRecordingInformation", resourceCulture);
      }
    }

    internal static string RiStartedAt
    {
      get
      {
        return ResourceManager.GetString("RiStartedAt", resourceCulture);
      }
    }

    internal static string RiTimeStamp
    {
      get
      {
        return ResourceManager.GetString("RiTimeStamp", resourceCulture);
      }
    }

    internal static string RunningTime
    {
      get
      {
        return ResourceManager.GetString("RunningTime", resourceCulture);
      }
    }

    internal static string RvdChannelName
    {
      get
      {
        return ResourceManager.GetString("RvdChannelName", resourceCulture);
      }
    }

    internal static string RvdColorCaption
    {
      get
      {
        return ResourceManager.GetString("RvdColorCaption", resourceCulture);
      }
    }

    internal static string RvdComment
    {
      get
      {
        return ResourceManager.GetString("RvdComment", resourceCulture);
      }
    }

    internal static string RvdCommentCaption
    {
      get
      {
        return ResourceManager.GetString("RvdCommentCaption", resourceCulture);
      }
    }

    internal static string RvdCommonPage
    {
      get
      {
        return ResourceManager.GetString("RvdCommonPage", resourceCulture);
      }
    }

    internal static string RvdDecimalsCaption
    {
      get
      {
        return ResourceManager.GetString("RvdDecimalsCaption", resourceCulture);
      }
    }

    internal static string RvdFullRangeCaption
    {
      get
      {
        return ResourceManager.GetString("RvdFullRangeCaption", resourceCulture);
      }
    }

    internal static string RvdFullTimeRange
    {
      get
      {
        return ResourceManager.GetString("RvdFullTimeRange", resourceCulture);
      }
    }

    internal static string RvdIsVisibleCaption
    {
      get
      {
        return ResourceManager.GetString("RvdIsVisibleCaption", resourceCulture);
      }
    }

    internal static string RvdLeftYAxisCaption
    {
      get
      {
        return ResourceManager.GetString("RvdLeftYAxisCaption", resourceCulture);
      }
    }

    internal static string RvdMinMax0
    {
      get
      {
        return ResourceManager.GetString("RvdMinMax0", resourceCulture);
      }
    }

    internal static string RvdMinMax1
    {
      get
      {
        return ResourceManager.GetString("RvdMinMax1", resourceCulture);
      }
    }

    internal static string RvdMinMax2
    {
      get
      {
        return ResourceManager.GetString("RvdMinMax2", resourceCulture);
      }
    }

    internal static string RvdMinMax3
    {
      get
      {
        return ResourceManager.GetString("RvdMinMax3", resourceCulture);
      }
    }

    internal static string RvdRangeFromCaption
    {
      get
      {
        return ResourceManager.GetString("RvdRangeFromCaption", resourceCulture);
      }
    }

    internal static string RvdRangeToCaption
    {
      get
      {
        return ResourceManager.GetString("RvdRangeToCaption", resourceCulture);
      }
    }

    internal static string RvdRightYAxisCaption
    {
      get
      {
        return ResourceManager.GetString("RvdRightYAxisCaption", resourceCulture);
      }
    }

    internal static string RvdShowMinMax
    {
      get
      {
        return ResourceManager.GetString("RvdShowMinMax", resourceCulture);
      }
    }

    internal static string RvdTimeFormat
    {
      get
      {
        return ResourceManager.GetString("RvdTimeFormat", resourceCulture);
      }
    }

    internal static string RvdTimeFormat0
    {
      get
      {
        return ResourceManager.GetString("RvdTimeFormat0", resourceCulture);
      }
    }

    internal static string RvdTimeFormat1
    {
      get
      {
        return ResourceManager.GetString("RvdTimeFormat1", resourceCulture);
      }
    }

    internal static string RvdTimeFormatCaption
    {
      get
      {
        return ResourceManager.GetString("RvdTimeFormatCaption", resourceCulture);
      }
    }

    internal static string RvdTimeLowerFullRange
    {
      get
      {
        return ResourceManager.GetString("RvdTimeLowerFullRange", resourceCulture);
      }
    }

    internal static string RvdTimeMode
    {
      get
      {
        return ResourceManager.GetString("RvdTimeMode", resourceCulture);
      }
    }

    internal static string RvdTimePage
    {
      get
      {
        return ResourceManager.GetString("RvdTimePage", resourceCulture);
      }
    }

    internal static string RvdTimeRangeCaption
    {
      get
      {
        return ResourceManager.GetString("RvdTimeRangeCaption", resourceCulture);
      }
    }

    internal static string RvdTimeUpperFullRange
    {
      get
      {
        return ResourceManager.GetString("RvdTimeUpperFullRange", resourceCulture);
      }
    }

    internal static string RvdXAxisCaption
    {
      get
      {
        return ResourceManager.GetString("RvdXAxisCaption", resourceCulture);
      }
    }

    internal static string RvdXChannelCaption
    {
      get
      {
        return ResourceManager.GetString("RvdXChannelCaption", resourceCulture);
      }
    }

    internal static string RvdXyGraphic
    {
      get
      {
        return ResourceManager.GetString("RvdXyGraphic", resourceCulture);
      }
    }

    internal static string RvRangeErrorLowerBiggerRecordingRange
    {
      get
      {
        return ResourceManager.GetString("RvRangeErrorLowerBiggerRecordingRange", resourceCulture);
      }
    }

    internal static string RvRangeErrorUpperMustBiggerLower
    {
      get
      {
        return ResourceManager.GetString("RvRangeErrorUpperMustBiggerLower", resourceCulture);
      }
    }

    internal static string RvRangeErrorUpperSmallerLower
    {
      get
      {
        return ResourceManager.GetString("RvRangeErrorUpperSmallerLower", resourceCulture);
      }
    }

    internal static string RvRangeErrorUpperSmallerRecordingRange
    {
      get
      {
        return ResourceManager.GetString("RvRangeErrorUpperSmallerRecordingRange", resourceCulture);
      }
    }

    internal static string RvTill
    {
      get
      {
        return ResourceManager.GetString("RvTill", resourceCulture);
      }
    }

    internal static string RvVisibleRange
    {
      get
      {
        return ResourceManager.GetString("RvVisibleRange", resourceCulture);
      }
    }

    internal static string ScdCommonMode
    {
      get
      {
        return ResourceManager.GetString("ScdCommonMode", resourceCulture);
      }
    }

    internal static string ScdCommonMode0
    {
      get
      {
        return ResourceManager.GetString("ScdCommonMode0", resourceCulture);
      }
    }

    internal static string ScdCommonMode1
    {
      get
      {
        return ResourceManager.GetString("ScdCommonMode1", resourceCulture);
      }
    }

    internal static string ScdCommonMode2
    {
      get
      {
        return ResourceManager.GetString("ScdCommonMode2", resourceCulture);
      }
    }

    internal static string ScdCommonMode3
    {
      get
      {
        return ResourceManager.GetString("ScdCommonMode3", resourceCulture);
      }
    }

    internal static string ScdCommonMode4
    {
      get
      {
        return ResourceManager.GetString("ScdCommonMode4", resourceCulture);
      }
    }

    internal static string ScdGrid
    {
      get
      {
        return ResourceManager.GetString("ScdGrid", resourceCulture);
      }
    }

    internal static string ScdGrid0
    {
      get
      {
        return ResourceManager.GetString("ScdGrid0", resourceCulture);
      }
    }

    internal static string ScdGrid1
    {
      get
      {
        return ResourceManager.GetString("ScdGrid1", resourceCulture);
      }
    }

    internal static string ScdGrid2
    {
      get
      {
        return ResourceManager.GetString("ScdGrid2", resourceCulture);
      }
    }

    internal static string ScdHeaderCaption
    {
      get
      {
        return ResourceManager.GetString("ScdHeaderCaption", resourceCulture);
      }
    }

    internal static string ScdTimeScaling
    {
      get
      {
        return ResourceManager.GetString("ScdTimeScaling", resourceCulture);
      }
    }

    internal static string ScdTimeScaling0
    {
      get
      {
        return ResourceManager.GetString("ScdTimeScaling0", resourceCulture);
      }
    }

    internal static string ScdTimeScaling1
    {
      get
      {
        return ResourceManager.GetString("ScdTimeScaling1", resourceCulture);
      }
    }

    internal static string ScdValueScaling
    {
      get
      {
        return ResourceManager.GetString("ScdValueScaling", resourceCulture);
      }
    }

    internal static string ScdValueScaling0
    {
      get
      {
        return ResourceManager.GetString("ScdValueScaling0", resourceCulture);
      }
    }

    internal static string ScdValueScaling1
    {
      get
      {
        return ResourceManager.GetString("ScdValueScaling1", resourceCulture);
      }
    }

    internal static string ScdValueScaling2
    {
      get
      {
        return ResourceManager.GetString("ScdValueScaling2", resourceCulture);
      }
    }

    internal static string SortMode
    {
      get
      {
        return ResourceManager.GetString("SortMode", resourceCulture);
      }
    }

    internal static string SortModeDown
    {
      get
      {
        return ResourceManager.GetString("SortModeDown", resourceCulture);
      }
    }

    internal static string SortModeUp
    {
      get
      {
        return ResourceManager.GetString("SortModeUp", resourceCulture);
      }
    }

    internal static string TableViewSettingsCaption
    {
      get
      {
        return ResourceManager.GetString("TableViewSettingsCaption", resourceCulture);
      }
    }

    internal static string ThreeDecimal
    {
      get
      {
        return ResourceManager.GetString("ThreeDecimal", resourceCulture);
      }
    }

    internal static string TvfCaption
    {
      get
      {
        return ResourceManager.GetString("TvfCaption", resourceCulture);
      }
    }

    internal static string TwoDecimal
    {
      get
      {
        return ResourceManager.GetString("TwoDecimal", resourceCulture);
      }
    }

    internal static string Units
    {
      get
      {
        return ResourceManager.GetString("Units", resourceCulture);
      }
    }

    internal static string WithoutDecimals
    {
      get
      {
        return ResourceManager.GetString("WithoutDecimals", resourceCulture);
      }
    }
  }
}
