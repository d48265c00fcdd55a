/*
 * Saves the appearance settings of a profile plot to a PFS text file and loads them back into an
 * existing IProfilePlotAppearance object. The writer builds one ProfilePlot target of nested
 * sections and keywords through PFSBuilder. The reader opens the file with PFSFile, walks the same
 * section and keyword names, and reads each parameter by its 1-based position, so both sides must
 * agree on names, nesting and parameter order. Colors are stored as ARGB integers and turned back
 * into named known colors where possible through a lazily built lookup. A shared pair of private
 * methods handles label annotations, both in the full appearance file and in a separate label-only
 * file.
 */
using LANNOLOR.Chart.ProfilePlot.Interface;
using LANNOLOR.Chart.TOC.Interface;
using LANNOLOR.PFS;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LANNOLOR.Chart.ProfilePlot
{
  /// <summary>
  /// Holds no state except the cached color lookup. Every public method takes a file name and the
  /// appearance object to write from or fill in.
  /// </summary>
  public static class PfsHelper
  {
    #region Fields

    /// <summary>
    /// Filled on the first use of ColorDictionary and then kept for the life of the process; null
    /// means it has not been built yet.
    /// </summary>
    private static Dictionary<int, Color> _colorDictionary;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Maps an ARGB integer back to a named Color. Color.FromArgb returns an unnamed color even
    /// when the value equals a known color, so without this lookup a saved red would come back as a
    /// plain ARGB value. For example, Color.Red.ToArgb() is -65536, and reading -65536 finds Red
    /// here instead of building FromArgb(-65536).
    /// </summary>
    private static Dictionary<int, Color> ColorDictionary
    {
      get
      {
        if (_colorDictionary != null)
        {
          return _colorDictionary;
        }

        _colorDictionary = new Dictionary<int, Color>();

        //use reflection technique to create a dictionary of Colors with color name and value as key/value pair
        foreach (KnownColor kc in Enum.GetValues(typeof(KnownColor)))
        {
          //get Color obj from KnowColor, 
          var color = Color.FromKnownColor(kc);
          // System colors are skipped because their values follow the current operating system
          // settings, so they do not have a fixed ARGB to match against.
          if (color.IsSystemColor == false)
          {
            // Assigning through the indexer instead of calling Add means known colors that share
            // an ARGB value do not throw; the last one enumerated replaces the earlier one. Aqua
            // and Cyan, for instance, both have ARGB -16711681, and only one of them is kept.
            _colorDictionary[color.ToArgb()] = color;
          }
        }

        return _colorDictionary;
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Serializes the whole appearance into one ProfilePlot target and writes it to fileName. Each
    /// AddTarget or AddSection is matched by an EndSection in reverse order. The section names,
    /// keyword names and parameter order used here are what ReadProfilePlotAppearanceFile reads by
    /// position, so any change must be made on both sides. Fonts are stored by family name only,
    /// with size and color as separate parameters.
    /// </summary>
    public static void WriteProfilePlotAppearanceFile(string fileName, IProfilePlotAppearance profilePlotAppearance)
    {
      PFSBuilder builder = new PFSBuilder();
      // Every section below is nested in this target until the final EndSection.
      builder.AddTarget("ProfilePlot");

      builder.AddSection("General");
      // Title parameters by position: 1 visible, 2 text, 3 font name, 4 size, 5 ARGB color, 6
      // alignment as an enum name. SubTitle adds a seventh parameter, the SubTitleData enum name.
      builder.AddKeywordValues("Title", profilePlotAppearance.ChartTitle.Visible, profilePlotAppearance.ChartTitle.Text,
        profilePlotAppearance.ChartTitle.Font.Name, profilePlotAppearance.ChartTitle.Size, profilePlotAppearance.ChartTitle.Color.ToArgb(), profilePlotAppearance.TitleAlignment.ToString());
      builder.AddKeywordValues("SubTitle", profilePlotAppearance.ChartSubTitle.Visible, profilePlotAppearance.ChartSubTitle.Text,
        profilePlotAppearance.ChartSubTitle.Font.Name, profilePlotAppearance.ChartSubTitle.Size, profilePlotAppearance.ChartSubTitle.Color.ToArgb(), profilePlotAppearance.SubTitleAlignment.ToString(), profilePlotAppearance.SubTitleData.ToString());
      builder.AddKeywordValues("ShowLegend", profilePlotAppearance.ShowLegend);
      builder.AddKeywordValues("ShowXAxisTitles", profilePlotAppearance.ShowXAxisTitles);
      builder.AddKeywordValues("ShowXAxisText", profilePlotAppearance.ShowXAxisText);
      builder.EndSection();

      builder.AddSection("GraphicalData");
      // Enums are written by name with ToString, and the reader turns them back with Enum.Parse.
      builder.AddKeywordValues("Mode", profilePlotAppearance.Mode.ToString());
      builder.AddKeywordValues("ShowNodeAxis", profilePlotAppearance.ShowNodeAxis);
      // One keyword holds both the show flag and the label text, as parameters 1 and 2.
      builder.AddKeywordValues("NodeLabel", profilePlotAppearance.ShowNodeLabel, profilePlotAppearance.NodeLabel);
      builder.AddKeywordValues("ShowCriticalLevel", profilePlotAppearance.ShowCriticalLevel);
      builder.EndSection();

      builder.AddSection("GraphicalStyle");
      // Writes one A, B and C keyword per grouped series. Count comes first and the suffix i
      // starts at 1, so the reader can loop from 1 to Count. Each of the three keywords repeats
      // the group name as parameter 1 because the reader matches each keyword to its group
      // separately.
      builder.AddKeywordValues("Count", profilePlotAppearance.GroupedSeriesAppearances.Count);
      int i = 1;
      foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.GroupedSeriesAppearances)
      {
        // A holds TOC source, TOC group name, title and visibility. B holds the source and drawing
        // indexes. C holds size, color, point style, width, line color, dash style, marker flag,
        // marker size, marker color and marker style, which makes 11 parameters counting the group
        // name.
        builder.AddKeywordValues("GraphicalStyleA" + i, profilePlotSeriesAppearance.GroupName, profilePlotSeriesAppearance.TocSource, profilePlotSeriesAppearance.TocGroupName, profilePlotSeriesAppearance.Title, profilePlotSeriesAppearance.Visible);
        builder.AddKeywordValues("GraphicalStyleB" + i, profilePlotSeriesAppearance.GroupName, profilePlotSeriesAppearance.SourceIndex, profilePlotSeriesAppearance.DrawingIndex);
        builder.AddKeywordValues("GraphicalStyleC" + i, profilePlotSeriesAppearance.GroupName, profilePlotSeriesAppearance.Size, profilePlotSeriesAppearance.Color.ToArgb(), profilePlotSeriesAppearance.PointStyle.ToString(), profilePlotSeriesAppearance.Width,
          profilePlotSeriesAppearance.LineColor.ToArgb(), profilePlotSeriesAppearance.DashStyle.ToString(), profilePlotSeriesAppearance.ShowMarker, profilePlotSeriesAppearance.MarkerSize, profilePlotSeriesAppearance.MarkerColor.ToArgb(),
          profilePlotSeriesAppearance.MarkerStyle.ToString());
        i++;
      }
      builder.EndSection();

      // Axes is a parent section for Common, PimaryXAxis and PimaryYAxis. The two EndSection calls
      // after the Y axis close PimaryYAxis and then Axes.
      builder.AddSection("Axes");

      builder.AddSection("Common");
      // Common stores the title font, label font and axis line from the X axis only. On reading
      // they are copied to both axes, so any Y-axis values for these settings that differ from X
      // are not kept.
      builder.AddKeywordValues("Title", profilePlotAppearance.XAxisAppearance.Title.Font.Name, profilePlotAppearance.XAxisAppearance.Title.Size, profilePlotAppearance.XAxisAppearance.Title.Color.ToArgb());
      builder.AddKeywordValues("Label", profilePlotAppearance.XAxisAppearance.Label.Font.Name, profilePlotAppearance.XAxisAppearance.Label.Size, profilePlotAppearance.XAxisAppearance.Label.Color.ToArgb());
      builder.AddKeywordValues("Line", profilePlotAppearance.XAxisAppearance.Width, profilePlotAppearance.XAxisAppearance.Color.ToArgb());
      builder.EndSection();

      // This section name must match the string the reader asks for exactly.
      builder.AddSection("PimaryXAxis");
      builder.AddKeywordValues("Title", profilePlotAppearance.XAxisAppearance.Title.Visible, profilePlotAppearance.XAxisAppearance.Title.Text, profilePlotAppearance.XAxisAppearance.Unit.Visible, profilePlotAppearance.XAxisAppearance.Unit.Text, profilePlotAppearance.XAxisAppearance.TitleAlignment.ToString());
      builder.AddKeywordValues("Scale", profilePlotAppearance.XAxisAppearance.AutoSpace, profilePlotAppearance.XAxisAppearance.SpaceDistance);
      builder.AddKeywordValues("Label", profilePlotAppearance.XAxisAppearance.Label.Visible, profilePlotAppearance.XAxisAppearance.NumericFormat.ToString(), profilePlotAppearance.XAxisAppearance.DecimalPlaces, profilePlotAppearance.XAxisAppearance.TickmarkVisible, profilePlotAppearance.XAxisAppearance.TickmarkLength);
      builder.AddKeywordValues("Grid", profilePlotAppearance.XAxisAppearance.GridVisible, profilePlotAppearance.XAxisAppearance.GridColor.ToArgb(), profilePlotAppearance.XAxisAppearance.GridWidth, profilePlotAppearance.XAxisAppearance.GridStyle.ToString());
      // Min and Max are written as invariant-culture strings so that a current culture using a
      // comma as decimal separator cannot change the file; the reader parses them with the
      // invariant culture too. Ratio is cast to double here and back to decimal when read.
      builder.AddKeywordValues("Range", profilePlotAppearance.XAxisAppearance.VisualRange.Auto, profilePlotAppearance.XAxisAppearance.VisualRange.PanOutsideRange, profilePlotAppearance.XAxisAppearance.VisualRange.Min.ToString(System.Globalization.CultureInfo.InvariantCulture),
        profilePlotAppearance.XAxisAppearance.VisualRange.Max.ToString(System.Globalization.CultureInfo.InvariantCulture), profilePlotAppearance.XAxisAppearance.VisualRange.RatioEnabled, (double)profilePlotAppearance.XAxisAppearance.VisualRange.Ratio);
      builder.EndSection();

      builder.AddSection("PimaryYAxis");
      builder.AddKeywordValues("Title", profilePlotAppearance.YAxisAppearance.Title.Visible, profilePlotAppearance.YAxisAppearance.Title.Text, profilePlotAppearance.YAxisAppearance.Unit.Visible, profilePlotAppearance.YAxisAppearance.Unit.Text, profilePlotAppearance.YAxisAppearance.TitleAlignment.ToString());
      builder.AddKeywordValues("Scale", profilePlotAppearance.YAxisAppearance.AutoSpace, profilePlotAppearance.YAxisAppearance.SpaceDistance);
      builder.AddKeywordValues("Label", profilePlotAppearance.YAxisAppearance.Label.Visible, profilePlotAppearance.YAxisAppearance.NumericFormat.ToString(), profilePlotAppearance.YAxisAppearance.DecimalPlaces, profilePlotAppearance.YAxisAppearance.TickmarkVisible, profilePlotAppearance.YAxisAppearance.TickmarkLength);
      builder.AddKeywordValues("Grid", profilePlotAppearance.YAxisAppearance.GridVisible, profilePlotAppearance.YAxisAppearance.GridColor.ToArgb(), profilePlotAppearance.YAxisAppearance.GridWidth, profilePlotAppearance.YAxisAppearance.GridStyle.ToString());
      builder.AddKeywordValues("Range", profilePlotAppearance.YAxisAppearance.VisualRange.Auto, profilePlotAppearance.YAxisAppearance.VisualRange.PanOutsideRange, profilePlotAppearance.YAxisAppearance.VisualRange.Min.ToString(System.Globalization.CultureInfo.InvariantCulture),
        profilePlotAppearance.YAxisAppearance.VisualRange.Max.ToString(System.Globalization.CultureInfo.InvariantCulture), profilePlotAppearance.YAxisAppearance.VisualRange.RatioEnabled, (double)profilePlotAppearance.YAxisAppearance.VisualRange.Ratio);
      builder.EndSection();
      builder.EndSection();

      // These entries are matched back by series Name, not by group as GraphicalStyle is.
      builder.AddSection("SeriesXAxisCommon");
      builder.AddKeywordValues("Count", profilePlotAppearance.SeriesXAxisCommon.Count);
      i = 1;
      foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesXAxisCommon)
      {
        // Parameters: name, title, extra-axis flag and ShowXAxisOnTop. The SeriesXAxisExtra
        // entries below have no fourth parameter.
        builder.AddKeywordValues("SeriesXAxisCommon" + i, profilePlotSeriesAppearance.Name, profilePlotSeriesAppearance.Title, profilePlotSeriesAppearance.IsExtraXAxis, profilePlotSeriesAppearance.ShowXAxisOnTop);
        i++;
      }
      builder.EndSection();

      builder.AddSection("SeriesXAxisExtra");
      builder.AddKeywordValues("Count", profilePlotAppearance.SeriesXAxisExtra.Count);
      i = 1;
      foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesXAxisExtra)
      {
        builder.AddKeywordValues("SeriesXAxisExtra" + i, profilePlotSeriesAppearance.Name, profilePlotSeriesAppearance.Title, profilePlotSeriesAppearance.IsExtraXAxis);
        i++;
      }
      builder.EndSection();

      // The labels go into the same target, so ReadLabelFile can also read them from this file.
      WriteLabelSections(builder, profilePlotAppearance);

      builder.EndSection(); //target

      // The file is written in this one call, after every section has been closed.
      builder.Write(fileName);
    }

    /// <summary>
    /// Fills an existing appearance object from a file written by WriteProfilePlotAppearanceFile.
    /// Each top-level section is optional, and a missing section leaves its settings unchanged.
    /// Inside a section that is present, every expected keyword and parameter is read without
    /// checks. Enum names go through Enum.Parse, which throws ArgumentException for a name the enum
    /// does not define. Values are assigned as they are read, so an exception partway through
    /// leaves the object partly updated.
    /// </summary>
    public static void ReadProfilePlotAppearanceFile(string fileName, IProfilePlotAppearance profilePlotAppearance)
    {
      PFSFile pfs = new PFSFile(fileName);
      PFSSection target = pfs.GetTarget("ProfilePlot");
      // Without a ProfilePlot target nothing changes, not even the annotations cleared further
      // down.
      if (target == null) return;

      PFSSection section = target.GetSection("General");
      if (section != null)
      {
        profilePlotAppearance.ChartTitle.Visible = section.GetKeyword("Title").GetParameter(1).ToBoolean();
        profilePlotAppearance.ChartTitle.Text = section.GetKeyword("Title").GetParameter(2).ToString();
        // The Font is rebuilt from the stored family name at a fixed 8 points; the saved size is
        // restored separately through Size.
        profilePlotAppearance.ChartTitle.Font = new Font(section.GetKeyword("Title").GetParameter(3).ToString(), 8.0f);
        profilePlotAppearance.ChartTitle.Size = section.GetKeyword("Title").GetParameter(4).ToInt();
        int colorValue = section.GetKeyword("Title").GetParameter(5).ToInt();
        // A known named color is preferred. Any other ARGB value, for example 2130771712
        // (0x7F00FF00, half-transparent green), is not in the lookup and becomes an unnamed color
        // through FromArgb.
        profilePlotAppearance.ChartTitle.Color = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
        string s = section.GetKeyword("Title").GetParameter(6).ToString();
        profilePlotAppearance.TitleAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), s);

        profilePlotAppearance.ChartSubTitle.Visible = section.GetKeyword("SubTitle").GetParameter(1).ToBoolean();
        profilePlotAppearance.ChartSubTitle.Text = section.GetKeyword("SubTitle").GetParameter(2).ToString();
        profilePlotAppearance.ChartSubTitle.Font = new Font(section.GetKeyword("SubTitle").GetParameter(3).ToString(), 8.0f);
        profilePlotAppearance.ChartSubTitle.Size = section.GetKeyword("SubTitle").GetParameter(4).ToInt();
        colorValue = section.GetKeyword("SubTitle").GetParameter(5).ToInt();
        profilePlotAppearance.ChartSubTitle.Color = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
        s = section.GetKeyword("SubTitle").GetParameter(6).ToString();
        profilePlotAppearance.SubTitleAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), s);
        s = section.GetKeyword("SubTitle").GetParameter(7).ToString();
        // SubTitleData is read from parameter 7, which only the SubTitle keyword has.
        profilePlotAppearance.SubTitleData = (MetaData)Enum.Parse(typeof(MetaData), s);

        profilePlotAppearance.ShowLegend = section.GetKeyword("ShowLegend").GetParameter(1).ToBoolean();
        profilePlotAppearance.ShowXAxisTitles = section.GetKeyword("ShowXAxisTitles").GetParameter(1).ToBoolean();
        profilePlotAppearance.ShowXAxisText = section.GetKeyword("ShowXAxisText").GetParameter(1).ToBoolean();
      }

      section = target.GetSection("GraphicalData");
      if (section != null)
      {
        string s = section.GetKeyword("Mode").GetParameter(1).ToString();
        // Mode is stored as the PlotMode name.
        profilePlotAppearance.Mode = (PlotMode)Enum.Parse(typeof(PlotMode), s);

        profilePlotAppearance.ShowNodeAxis = section.GetKeyword("ShowNodeAxis").GetParameter(1).ToBoolean();
        profilePlotAppearance.ShowNodeLabel = section.GetKeyword("NodeLabel").GetParameter(1).ToBoolean();
        profilePlotAppearance.NodeLabel = section.GetKeyword("NodeLabel").GetParameter(2).ToString();
        profilePlotAppearance.ShowCriticalLevel = section.GetKeyword("ShowCriticalLevel").GetParameter(1).ToBoolean();
      }

      section = target.GetSection("GraphicalStyle");
      // Styles are applied by group. Each stored entry updates every series in SeriesAppearances
      // whose GroupName equals the stored name, so one written entry applies to all members of
      // that group. A stored group with no matching series is skipped without error.
      if (section != null)
      {
        // Count is read again at each loop check, and every keyword from 1 to Count must be
        // present.
        for (int i = 1; i <= section.GetKeyword("Count").GetParameter(1).ToInt(); i++)
        {
          string key = "GraphicalStyleA" + i; //style
          string groupName = section.GetKeyword(key).GetParameter(1).ToString();
          // Where is lazy and its lambda captures groupName. The foreach enumerates it fully
          // before groupName is reassigned for the next keyword, so each pass filters on the
          // intended name.
          foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesAppearances.Where(s => s.GroupName == groupName))
          {
            // j starts at 2 because parameter 1 is the group name. The post-increments step
            // through the remaining parameters in the order the writer emitted them.
            int j = 2;
            profilePlotSeriesAppearance.TocSource = section.GetKeyword(key).GetParameter(j++).ToString();
            profilePlotSeriesAppearance.TocGroupName = section.GetKeyword(key).GetParameter(j++).ToString();
            profilePlotSeriesAppearance.Title = section.GetKeyword(key).GetParameter(j++).ToString();
            profilePlotSeriesAppearance.Visible = section.GetKeyword(key).GetParameter(j++).ToBoolean();
          }
          key = "GraphicalStyleB" + i; //index
          groupName = section.GetKeyword(key).GetParameter(1).ToString();
          foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesAppearances.Where(s => s.GroupName == groupName))
          {
            int j = 2;
            profilePlotSeriesAppearance.SourceIndex = section.GetKeyword(key).GetParameter(j++).ToInt();
            profilePlotSeriesAppearance.DrawingIndex = section.GetKeyword(key).GetParameter(j++).ToInt();
          }
          key = "GraphicalStyleC" + i; //appearance
          groupName = section.GetKeyword(key).GetParameter(1).ToString();
          foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesAppearances.Where(s => s.GroupName == groupName))
          {
            int j = 2;
            // Positions: 2 size, 3 color, 4 point style, 5 width, 6 line color, 7 dash style, 8
            // marker flag, 9 marker size, 10 marker color, 11 marker style, matching the writer.
            profilePlotSeriesAppearance.Size = section.GetKeyword(key).GetParameter(j++).ToInt();
            int colorValue = section.GetKeyword(key).GetParameter(j++).ToInt();
            profilePlotSeriesAppearance.Color = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
            profilePlotSeriesAppearance.PointStyle = (PointStyle)Enum.Parse(typeof(PointStyle), section.GetKeyword(key).GetParameter(j++).ToString());
            profilePlotSeriesAppearance.Width = section.GetKeyword(key).GetParameter(j++).ToInt();
            colorValue = section.GetKeyword(key).GetParameter(j++).ToInt();
            profilePlotSeriesAppearance.LineColor = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
            profilePlotSeriesAppearance.DashStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), section.GetKeyword(key).GetParameter(j++).ToString());
            profilePlotSeriesAppearance.ShowMarker = section.GetKeyword(key).GetParameter(j++).ToBoolean();
            profilePlotSeriesAppearance.MarkerSize = section.GetKeyword(key).GetParameter(j++).ToInt();
            colorValue = section.GetKeyword(key).GetParameter(j++).ToInt();
            profilePlotSeriesAppearance.MarkerColor = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
            profilePlotSeriesAppearance.MarkerStyle = (PointStyle)Enum.Parse(typeof(PointStyle), section.GetKeyword(key).GetParameter(j++).ToString());
          }
        }
      }

      // Axes holds its three subsections as nested sections. Each one is looked up under Axes and
      // is optional on its own.
      section = target.GetSection("Axes");
      if (section != null)
      {
        // The Common values are read into the X axis and then copied to the Y axis, because the
        // writer stores them once, from X.
        PFSSection axessection = section.GetSection("Common");
        if (axessection != null)
        {
          profilePlotAppearance.XAxisAppearance.Title.Font = new Font(axessection.GetKeyword("Title").GetParameter(1).ToString(), 8.0f);
          profilePlotAppearance.XAxisAppearance.Title.Size = axessection.GetKeyword("Title").GetParameter(2).ToInt();
          int colorValue = axessection.GetKeyword("Title").GetParameter(3).ToInt();
          profilePlotAppearance.XAxisAppearance.Title.Color = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
          // Font is a reference type, so after this both axes hold the same Font instance.
          profilePlotAppearance.YAxisAppearance.Title.Font = profilePlotAppearance.XAxisAppearance.Title.Font;
          profilePlotAppearance.YAxisAppearance.Title.Size = profilePlotAppearance.XAxisAppearance.Title.Size;
          profilePlotAppearance.YAxisAppearance.Title.Color = profilePlotAppearance.XAxisAppearance.Title.Color;

          profilePlotAppearance.XAxisAppearance.Label.Font = new Font(axessection.GetKeyword("Label").GetParameter(1).ToString(), 8.0f);
          profilePlotAppearance.XAxisAppearance.Label.Size = axessection.GetKeyword("Label").GetParameter(2).ToInt();
          colorValue = axessection.GetKeyword("Label").GetParameter(3).ToInt();
          profilePlotAppearance.XAxisAppearance.Label.Color = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
          profilePlotAppearance.YAxisAppearance.Label.Font = profilePlotAppearance.XAxisAppearance.Label.Font;
          profilePlotAppearance.YAxisAppearance.Label.Size = profilePlotAppearance.XAxisAppearance.Label.Size;
          profilePlotAppearance.YAxisAppearance.Label.Color = profilePlotAppearance.XAxisAppearance.Label.Color;

          profilePlotAppearance.XAxisAppearance.Width = axessection.GetKeyword("Line").GetParameter(1).ToInt();
          colorValue = axessection.GetKeyword("Line").GetParameter(2).ToInt();
          profilePlotAppearance.XAxisAppearance.Color = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
          profilePlotAppearance.YAxisAppearance.Width = profilePlotAppearance.XAxisAppearance.Width;
          profilePlotAppearance.YAxisAppearance.Color = profilePlotAppearance.XAxisAppearance.Color;
        }

        // PimaryXAxis and PimaryYAxis are read the same way, parameter for parameter, each into
        // its own axis.
        axessection = section.GetSection("PimaryXAxis");
        if (axessection != null)
        {
          profilePlotAppearance.XAxisAppearance.Title.Visible = axessection.GetKeyword("Title").GetParameter(1).ToBoolean();
          profilePlotAppearance.XAxisAppearance.Title.Text = axessection.GetKeyword("Title").GetParameter(2).ToString();
          profilePlotAppearance.XAxisAppearance.Unit.Visible = axessection.GetKeyword("Title").GetParameter(3).ToBoolean();
          profilePlotAppearance.XAxisAppearance.Unit.Text = axessection.GetKeyword("Title").GetParameter(4).ToString();
          var v = axessection.GetKeyword("Title").GetParameter(5).ToString();
          profilePlotAppearance.XAxisAppearance.TitleAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), v);
          profilePlotAppearance.XAxisAppearance.AutoSpace = axessection.GetKeyword("Scale").GetParameter(1).ToBoolean();
          profilePlotAppearance.XAxisAppearance.SpaceDistance = axessection.GetKeyword("Scale").GetParameter(2).ToDouble();
          profilePlotAppearance.XAxisAppearance.Label.Visible = axessection.GetKeyword("Label").GetParameter(1).ToBoolean();
          v = axessection.GetKeyword("Label").GetParameter(2).ToString();
          profilePlotAppearance.XAxisAppearance.NumericFormat = (NumericFormat)Enum.Parse(typeof(NumericFormat), v);
          profilePlotAppearance.XAxisAppearance.DecimalPlaces = axessection.GetKeyword("Label").GetParameter(3).ToInt();
          profilePlotAppearance.XAxisAppearance.TickmarkVisible = axessection.GetKeyword("Label").GetParameter(4).ToBoolean();
          profilePlotAppearance.XAxisAppearance.TickmarkLength = axessection.GetKeyword("Label").GetParameter(5).ToInt();
          profilePlotAppearance.XAxisAppearance.GridVisible = axessection.GetKeyword("Grid").GetParameter(1).ToBoolean();
          int colorValue = axessection.GetKeyword("Grid").GetParameter(2).ToInt();
          profilePlotAppearance.XAxisAppearance.GridColor = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
          profilePlotAppearance.XAxisAppearance.GridWidth = axessection.GetKeyword("Grid").GetParameter(3).ToInt();
          v = axessection.GetKeyword("Grid").GetParameter(4).ToString();
          profilePlotAppearance.XAxisAppearance.GridStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), v);
          profilePlotAppearance.XAxisAppearance.VisualRange.Auto = axessection.GetKeyword("Range").GetParameter(1).ToBoolean();
          profilePlotAppearance.XAxisAppearance.VisualRange.PanOutsideRange = axessection.GetKeyword("Range").GetParameter(2).ToBoolean();
          profilePlotAppearance.XAxisAppearance.VisualRange.Min = Double.Parse(axessection.GetKeyword("Range").GetParameter(3).ToString(), System.Globalization.CultureInfo.InvariantCulture);
          profilePlotAppearance.XAxisAppearance.VisualRange.Max = Double.Parse(axessection.GetKeyword("Range").GetParameter(4).ToString(), System.Globalization.CultureInfo.InvariantCulture);
          profilePlotAppearance.XAxisAppearance.VisualRange.RatioEnabled = axessection.GetKeyword("Range").GetParameter(5).ToBoolean();
          // Ratio was written as a double and is cast back to decimal here. A value outside the
          // decimal range would throw OverflowException.
          profilePlotAppearance.XAxisAppearance.VisualRange.Ratio = (decimal)axessection.GetKeyword("Range").GetParameter(6).ToDouble();
        }

        axessection = section.GetSection("PimaryYAxis");
        if (axessection != null)
        {
          profilePlotAppearance.YAxisAppearance.Title.Visible = axessection.GetKeyword("Title").GetParameter(1).ToBoolean();
          profilePlotAppearance.YAxisAppearance.Title.Text = axessection.GetKeyword("Title").GetParameter(2).ToString();
          profilePlotAppearance.YAxisAppearance.Unit.Visible = axessection.GetKeyword("Title").GetParameter(3).ToBoolean();
          profilePlotAppearance.YAxisAppearance.Unit.Text = axessection.GetKeyword("Title").GetParameter(4).ToString();
          var v = axessection.GetKeyword("Title").GetParameter(5).ToString();
          profilePlotAppearance.YAxisAppearance.TitleAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), v);
          profilePlotAppearance.YAxisAppearance.AutoSpace = axessection.GetKeyword("Scale").GetParameter(1).ToBoolean();
          profilePlotAppearance.YAxisAppearance.SpaceDistance = axessection.GetKeyword("Scale").GetParameter(2).ToDouble();
          profilePlotAppearance.YAxisAppearance.Label.Visible = axessection.GetKeyword("Label").GetParameter(1).ToBoolean();
          v = axessection.GetKeyword("Label").GetParameter(2).ToString();
          profilePlotAppearance.YAxisAppearance.NumericFormat = (NumericFormat)Enum.Parse(typeof(NumericFormat), v);
          profilePlotAppearance.YAxisAppearance.DecimalPlaces = axessection.GetKeyword("Label").GetParameter(3).ToInt();
          profilePlotAppearance.YAxisAppearance.TickmarkVisible = axessection.GetKeyword("Label").GetParameter(4).ToBoolean();
          profilePlotAppearance.YAxisAppearance.TickmarkLength = axessection.GetKeyword("Label").GetParameter(5).ToInt();
          profilePlotAppearance.YAxisAppearance.GridVisible = axessection.GetKeyword("Grid").GetParameter(1).ToBoolean();
          int colorValue = axessection.GetKeyword("Grid").GetParameter(2).ToInt();
          profilePlotAppearance.YAxisAppearance.GridColor = ColorDictionary.ContainsKey(colorValue) ? ColorDictionary[colorValue] : Color.FromArgb(colorValue);
          profilePlotAppearance.YAxisAppearance.GridWidth = axessection.GetKeyword("Grid").GetParameter(3).ToInt();
          v = axessection.GetKeyword("Grid").GetParameter(4).ToString();
          profilePlotAppearance.YAxisAppearance.GridStyle = (System.Drawing.Drawing2D.DashStyle)Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle), v);
          profilePlotAppearance.YAxisAppearance.VisualRange.Auto = axessection.GetKeyword("Range").GetParameter(1).ToBoolean();
          profilePlotAppearance.YAxisAppearance.VisualRange.PanOutsideRange = axessection.GetKeyword("Range").GetParameter(2).ToBoolean();
          profilePlotAppearance.YAxisAppearance.VisualRange.Min = Double.Parse(axessection.GetKeyword("Range").GetParameter(3).ToString(), System.Globalization.CultureInfo.InvariantCulture);
          profilePlotAppearance.YAxisAppearance.VisualRange.Max = Double.Parse(axessection.GetKeyword("Range").GetParameter(4).ToString(), System.Globalization.CultureInfo.InvariantCulture);
          profilePlotAppearance.YAxisAppearance.VisualRange.RatioEnabled = axessection.GetKeyword("Range").GetParameter(5).ToBoolean();
          profilePlotAppearance.YAxisAppearance.VisualRange.Ratio = (decimal)axessection.GetKeyword("Range").GetParameter(6).ToDouble();
        }
      }

      // Entries are matched by Name against the current SeriesXAxisCommon collection. A stored
      // name with no matching series is skipped, and series not named in the file keep their
      // settings. The order in the file does not need to match the order of the collection.
      section = target.GetSection("SeriesXAxisCommon");
      if (section != null)
      {
        for (int i = 1; i <= section.GetKeyword("Count").GetParameter(1).ToInt(); i++)
        {
          string key = "SeriesXAxisCommon" + i;
          string name = section.GetKeyword(key).GetParameter(1).ToString();
          // ToList gives a List so that Find can be used. Find returns the first match, so if
          // names repeat only the first series with that name is updated.
          ISeriesAppearance appearance = profilePlotAppearance.SeriesXAxisCommon.ToList().Find(s => s.Name == name);
          if (appearance != null)
          {
            appearance.Title = section.GetKeyword(key).GetParameter(2).ToString();
            appearance.IsExtraXAxis = section.GetKeyword(key).GetParameter(3).ToBoolean();
            appearance.ShowXAxisOnTop = section.GetKeyword(key).GetParameter(4).ToBoolean();
          }
        }
      }

      // Extra-axis entries restore only the title and the extra-axis flag, as the writer stores
      // nothing else for them.
      section = target.GetSection("SeriesXAxisExtra");
      if (section != null)
      {
        for (int i = 1; i <= section.GetKeyword("Count").GetParameter(1).ToInt(); i++)
        {
          string key = "SeriesXAxisExtra" + i;
          string name = section.GetKeyword(key).GetParameter(1).ToString();
          ISeriesAppearance appearance = profilePlotAppearance.SeriesXAxisExtra.ToList().Find(s => s.Name == name);
          if (appearance != null)
          {
            appearance.Title = section.GetKeyword(key).GetParameter(2).ToString();
            appearance.IsExtraXAxis = section.GetKeyword(key).GetParameter(3).ToBoolean();
          }
        }
      }

      // Annotations are cleared first because ReadLabelSections only adds labels; without this,
      // reading the same file twice would double every label. Series that do not allow annotations
      // are left untouched.
      foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesAppearances.Where(s => s.AllowContainAnnotations))
      {
        profilePlotSeriesAppearance.Annotations.Clear();
      }

      ReadLabelSections(target, profilePlotAppearance);
    }

    /// <summary>
    /// Writes only the label sections inside a ProfilePlot target, with no other appearance
    /// settings.
    /// </summary>
    public static void WriteLabelFile(string fileName, IProfilePlotAppearance profilePlotAppearance)
    {
      PFSBuilder builder = new PFSBuilder();
      builder.AddTarget("ProfilePlot");
      WriteLabelSections(builder, profilePlotAppearance);
      builder.EndSection();
      builder.Write(fileName);
    }

    /// <summary>
    /// Reads labels from either a label-only file or a full appearance file, because both put
    /// NodeLabel and EdgeLabel directly in the ProfilePlot target. As in the full reader, existing
    /// annotations are cleared only when that target is present.
    /// </summary>
    public static void ReadLabelFile(string fileName, IProfilePlotAppearance profilePlotAppearance)
    {
      PFSFile pfs = new PFSFile(fileName);
      PFSSection target = pfs.GetTarget("ProfilePlot");
      if (target == null) return;

      foreach (ISeriesAppearance profilePlotSeriesAppearance in profilePlotAppearance.SeriesAppearances.Where(s => s.AllowContainAnnotations))
      {
        profilePlotSeriesAppearance.Annotations.Clear();
      }

      ReadLabelSections(target, profilePlotAppearance);
    }

    /// <summary>
    /// Writes node labels and edge labels into two sections. Labels with a null or empty Name are
    /// left out. Count uses the same filter as the loop, so Count equals the number of numbered
    /// keywords written. For example, three node labels, one with an empty name, give Count 2 and
    /// the keywords NodeLabel1 and NodeLabel2.
    /// </summary>
    private static void WriteLabelSections(IPFSBuilder builder, IProfilePlotAppearance profilePlotAppearance)
    {
      builder.AddSection("NodeLabel");
      builder.AddKeywordValues("Count", profilePlotAppearance.Labels.Count(l => l.ItemType == ItemType.Node && !String.IsNullOrEmpty(l.Name)));
      int i = 1;
      foreach (ILabel label in profilePlotAppearance.Labels.Where(l => l.ItemType == ItemType.Node && !String.IsNullOrEmpty(l.Name)))
      {
        // Node label parameters: name, text, visibility, Z value, angle, connector angle and
        // connector length.
        builder.AddKeywordValues("NodeLabel" + i, label.Name, label.Text, label.Visible, label.ZValue, label.Angle, label.ConnectorAngle, label.ConnectorLength);
        i++;
      }
      builder.EndSection();

      builder.AddSection("EdgeLabel");
      builder.AddKeywordValues("Count", profilePlotAppearance.Labels.Count(l => l.ItemType == ItemType.Edge && !String.IsNullOrEmpty(l.Name)));
      i = 1;
      foreach (ILabel label in profilePlotAppearance.Labels.Where(l => l.ItemType == ItemType.Edge && !String.IsNullOrEmpty(l.Name)))
      {
        // Edge labels put Chainage in as parameter 2, which moves every later parameter up by one
        // compared with node labels. The reader follows the same shift.
        builder.AddKeywordValues("EdgeLabel" + i, label.Name, label.Chainage, label.Text, label.Visible, label.ZValue, label.Angle, label.ConnectorAngle, label.ConnectorLength);
        i++;
      }
      builder.EndSection();
    }

    /// <summary>
    /// Builds new Label objects from the file and adds them to the annotation series. Node labels
    /// go to the series named "Node Id" and edge labels to the one named "Edge Id", and only if
    /// that series allows annotations. If no such series exists, the matching section is not read.
    /// Nothing is removed here, so callers clear annotations first.
    /// </summary>
    private static void ReadLabelSections(PFSSection target, IProfilePlotAppearance profilePlotAppearance)
    {
      ISeriesAppearance annotationAppearance = profilePlotAppearance.SeriesAppearances.ToList().Find(s => s.Name == "Node Id" && s.AllowContainAnnotations);
      if (annotationAppearance != null)
      {
        PFSSection section = target.GetSection("NodeLabel");
        if (section != null)
        {
          for (int i = 1; i <= section.GetKeyword("Count").GetParameter(1).ToInt(); i++)
          {
            string key = "NodeLabel" + i;
            // Angle is read as an integer, while ZValue and the connector values are read as
            // doubles, matching how the writer stores them.
            annotationAppearance.Annotations.Add(new Label { Name = section.GetKeyword(key).GetParameter(1).ToString(), Text = section.GetKeyword(key).GetParameter(2).ToString(), Visible = section.GetKeyword(key).GetParameter(3).ToBoolean(), ZValue = section.GetKeyword(key).GetParameter(4).ToDouble(), Angle = section.GetKeyword(key).GetParameter(5).ToInt(), ConnectorAngle = section.GetKeyword(key).GetParameter(6).ToDouble(), ConnectorLength = section.GetKeyword(key).GetParameter(7).ToDouble() });
          }
        }
      }

      annotationAppearance = profilePlotAppearance.SeriesAppearances.ToList().Find(s => s.Name == "Edge Id" && s.AllowContainAnnotations);
      if (annotationAppearance != null)
      {
        PFSSection section = target.GetSection("EdgeLabel");
        if (section != null)
        {
          for (int i = 1; i <= section.GetKeyword("Count").GetParameter(1).ToInt(); i++)
          {
            string key = "EdgeLabel" + i;
            // Positions follow WriteLabelSections for edges: 1 name, 2 chainage, 3 text, 4
            // visible, 5 Z value, 6 angle, 7 connector angle, 8 connector length.
            annotationAppearance.Annotations.Add(new Label { Name = section.GetKeyword(key).GetParameter(1).ToString(), Chainage = section.GetKeyword(key).GetParameter(2).ToDouble(), Text = section.GetKeyword(key).GetParameter(3).ToString(), Visible = section.GetKeyword(key).GetParameter(4).ToBoolean(), ZValue = section.GetKeyword(key).GetParameter(5).ToDouble(), Angle = section.GetKeyword(key).GetParameter(6).ToInt(), ConnectorAngle = section.GetKeyword(key).GetParameter(7).ToDouble(), ConnectorLength = section.GetKeyword(key).GetParameter(8).ToDouble() });
          }
        }
      }
    }

    #endregion Methods
  }
}
