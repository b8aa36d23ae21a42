/*
 * Builds and shows a signed-in employee's attendance report for a chosen date range, as one row
 * per day plus a summary row in a ControlDataView. Pressing the button loads events for the range,
 * has Employee.mLoged compute its day reports and summary, then turns them into rows. With the RCP
 * module active the grid has fourteen columns and can also show one row per work period above each
 * day row. Without it only date, entry, exit and presence are shown. The details flag, template
 * and column widths are written by SaveData and read back from the static mData by LoadData during
 * Init.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace PelviRel
{
  public class ControlReport : ControlModule
  {


    /// <summary>
    /// Tint for a period's exit cell when its exit event has status BusinessCompleted.
    /// </summary>
    private static Color mColorBusinessCompleted = Color.FromArgb(210,210,255);
    /// <summary>
    /// Background for the date cell of a day, or the first cell of a period, that failed its own
    /// check (mPeriodsOk or IsOk()).
    /// </summary>
    private static Color mColorPeriodWrong       = Color.FromArgb(255,200,200);


    /// <summary>
    /// Saved settings group set from outside before Init; LoadData applies it once and then clears
    /// it, so later Init calls do not reapply stale values.
    /// </summary>
    public  static DataStreamGroup    mData;
    /// <summary>
    /// When true and a day has more than one period, AddRow emits per-period rows before the day
    /// row.
    /// </summary>
    private bool                      mDetails   = false;
    private Color                     mColorSaturday = Color.FromArgb(230, 255, 230);
    private Color                     mColorSunday   = Color.FromArgb(215, 240, 215);
    private Color                     mColorDetails  = Color.FromArgb(225, 225, 225);
    private Color                     mColorNoEvent  = Color.FromArgb(170, 170, 170);

    private System.Windows.Forms.Button buttonReport;
    private ControlPeriod               cPeriod;
    private ControlDataView             cDataView;
    private ContextMenuStrip contextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem menuItemEdit;
    private ToolStripSeparator toolStripSeparatorOne;
    private System.Windows.Forms.ToolStripMenuItem menuItemDetails;
    private System.Windows.Forms.ToolStripMenuItem menuItemPrintPreview;
    private System.Windows.Forms.ToolStripMenuItem menuItemPrint;
    private System.Windows.Forms.ToolStripSeparator menuItemSeparatorOne;
    private System.Windows.Forms.ToolStripMenuItem menuItemExport;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorTwo;
    private CheckBox checkBoxDetails;



    public ControlReport()
    {
      InitializeComponent();
      // mName also serves as the group name SaveData writes.
      mName        = "Report";
      mTitle       = "Raport pracownika";
      mHelpTopicId = "90";
    }


    public override void Init()
    {
      // Chooses the template used for this report; the short name applies when the RCP module or
      // trial mode is on.
      mTemplateName = (Expert.mModuleRCP || Expert.mTrial) ? "Raport pracownika"
                    : "Raport pracownika Ko";
      if (Expert.IsActiveModuleRcp())
      {
        cDataView.mColFreeze = 0;
        // The RCP layout needs exactly fourteen cells per row, in this order; AddRow, the period
        // rows and AddRowSummary all add cells to match.
        cDataView.AddColumn("Data"        , 90, DataType.Text, SortType.TagInt, 0, true, false, false, Align.Left  );
        cDataView.AddColumn("Plan dzienny",128, DataType.Text, SortType.Text  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Norma"       , 48, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Wejście"     , 48, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Wyjście"     , 48, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Obecność"    , 56, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Praca"       , 39, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Służbowe"    , 56, DataType.Text, SortType.Time  , 2, true, false, false, Align.Center);
        cDataView.AddColumn("Przerwa"     , 48, DataType.Text, SortType.Time  , 2, true, false, false, Align.Center);
        cDataView.AddColumn("Spóźnienia"  , 62, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("50%"         , 39, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("100%"        , 39, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Noce"        , 39, DataType.Text, SortType.Time  , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Bilans"      , 58, DataType.Time, SortType.Time  , 1, true, false, false, Align.Center);
      }
      else
      {
        cDataView.mColFreeze = 0;
        // The basic layout has four columns, matched by the four cells in the non-RCP branches of
        // AddRow and AddRowSummary.
        cDataView.AddColumn("Data"     ,100, DataType.Text, SortType.Text , 0, true, false, false, Align.Left  );
        cDataView.AddColumn("Wejście"  , 48, DataType.Text, SortType.Time , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Wyjście"  , 48, DataType.Text, SortType.Time , 1, true, false, false, Align.Center);
        cDataView.AddColumn("Obecność" , 56, DataType.Text, SortType.Time , 1, true, false, false, Align.Center);
      }
      // Columns must exist before LoadData, because LoadTable compares the saved width count with
      // the current column count.
      LoadData();
    }


    public void LoadData()
    {
      // Settings are applied only when a saved group was supplied; otherwise the defaults stay.
      if (mData == null) return;
      foreach (DataStreamItem item in mData.mItems)
        switch (item.mName)
        {
          case "Details":
            item.Get(ref mDetails);
            // The checkbox's handler passes the loaded value on to the menu item's check mark.
            checkBoxDetails.Checked = mDetails;
            break;
          case "Template":
            item.Get(ref mTemplateActive);
            break;
          case "Table":
            LoadTable(item);
            break;
        }
      mData = null;
    }


    private void LoadTable(DataStreamItem data)
    {
      // Saved widths are ignored unless their count equals the current column count, e.g. fourteen
      // saved widths do not apply to the four-column layout.
      if (cDataView.mColumns.Count != data.mValues.Count) return;
      for (int i=0; i<cDataView.mColumns.Count; i++)
        cDataView.mColumns[i].mSize = data.GetInt(i);
      cDataView.UpdateColumnsSize();
    }


    public override void SaveData(DataStream stream)
    {
      stream.AddGroup(mName);
      stream.AddData("Details" , mDetails);
      stream.AddData("Template", mTemplateActive);
      // SaveTable writes widths in column order, which is the order LoadTable reads them back by
      // index.
      SaveTable(stream);
      stream.EndGroup();
    }


    private void SaveTable(DataStream stream)
    {
      stream.AddData("Table");
      foreach (DataViewColumn column in cDataView.mColumns)
        stream.AddValue(column.mSize);
    }


    public override void ShowModule()
    {
      base.ShowModule();
      Settings.mFormMain.SetModule(this);
    }


    private void buttonReport_Click(object sender, EventArgs e)
    {
      cDataView.ClearData();
      DateTime from = cPeriod.From;
      // Extends the end date to 23:59:59 so the whole last day of the range falls inside the
      // report.
      DateTime to   = cPeriod.To.Add(new System.TimeSpan(23,59,59));
      // Events are selected up to one day past that end, so the selection reaches beyond the
      // reported range.
      Event.Select(from,to.AddDays(1));
      // MakeReport fills Employee.mLoged.mReport and mSummary, which ShowReport reads next.
      Employee.mLoged.MakeReport(from,to);
      ShowReport();
    }


    private void ShowReport()
    {
      cDataView.ClearData();
      // Running row number, passed with the first cell of every row, period rows included; the RCP
      // date column sorts by SortType.TagInt, so this insertion order is what SortRows can
      // restore.
      int index = 0;
      foreach (DayReport report in Employee.mLoged.mReport)
        AddRow(report,ref index);
      // The summary row goes through SetRowSummary instead of AddRow, so index does not count it.
      AddRowSummary(Employee.mLoged.mSummary);

      cDataView.SortRows();
      cDataView.UpdateData();
    }


    private void AddRow(DayReport day, ref int index)
    {
      DataViewRow row   = new DataViewRow(day);
      string      value = "";
      Color       color = GetDayColor(day.mDay);

      if (Expert.IsActiveModuleRcp())
      {
        if (mDetails && day.mPeriods.Count > 1)
        { // wiersze szczegółowe
          if (day.mPeriods.Count != 0 && index != 0)
            cDataView.mRows[index - 1].mUnderline = true;
          foreach (Period period in day.mPeriods)
          {
            DataViewRow rowp = new DataViewRow(period);
            // Plan and norm cells stay blank for a period; only its first cell shows whether the
            // period passed IsOk().
            rowp.Add("", period.IsOk() ? mColorDetails : mColorPeriodWrong,index++);
            rowp.Add("", mColorDetails);
            rowp.Add("", mColorDetails);
            value = period.GetEntryTime();
            // A missing event comes back as the text "brak" and is shown in grey.
            rowp.Add(value, (value != "brak") ? mColorDetails : mColorNoEvent);
            value = period.GetExitTime();
            // An existing exit is tinted when its event ended a business trip; a missing exit is
            // grey.
            rowp.Add(value, (value != "brak")
                          ? ((period.mExit != null) && (period.mExit.mStatus == Event.Status.BusinessCompleted))
                            ? mColorBusinessCompleted : mColorDetails
                          : mColorNoEvent);
            AddRowReport(rowp, period, mColorDetails);
            // Blank balance cell keeps the period row at fourteen cells.
            rowp.Add("", mColorDetails);
            cDataView.AddRow(rowp);
          }
        }

        // wiersz dzienny
        row.Add((day.mDay.GetDate().ToShortDateString() + day.GetDayOfWeek()), day.mPeriodsOk ? color : mColorPeriodWrong,index++);  // opisy + data/def
        switch (day.mDay.mType)
        {
          case Day.Type.Work:
            row.Add(day.mDay.ToString("r"), color);
            break;
          case Day.Type.ShiftWork:
            // A shift day shows its from-to hours only when it has a nonzero norm;
            // Settings.mTimeFormat 0 drops the leading zero of the hour, e.g. 7:00 instead of
            // 07:00.
            row.Add((day.mNorm.TotalSeconds != 0) ? day.mDayFrom.ToString(Settings.mTimeFormat == 0 ? "H:mm" : "HH:mm") + " - " +
                                                    day.mDayTo.ToString(Settings.mTimeFormat == 0 ? "H:mm" : "HH:mm")
                                                  : "", color);
            break;
          // This case and the default add their cell without a colour argument, unlike the other
          // day types.
          case Day.Type.Equivalent: row.Add("Zrównoważony"); break;
          case Day.Type.Absence   : row.Add(day.mDay.mAbsence.mName, color); break;
          case Day.Type.Free      : row.Add("", color); break;
          case Day.Type.Holiday   : row.Add("Święto", color); break;
          default                 : row.Add(""); break;
        }
        row.Add(day.GetPlanNorm(), color);           // norma
        value = day.GetEntry(); row.Add(value, (value != "brak") ? color : mColorNoEvent);  // wejście
        value = day.GetExit();  row.Add(value, (value != "brak") ? color : mColorNoEvent);  // wyjście
        AddRowReport(row, day, color);   // obecność/praca/służbowe/przerwa/spóźnienia/nadg50/nadg100/noce
        row.Add(day.GetBalance(), color);   // bilans
        // Only a day shown with its period rows gets a closing underline, so each detailed group
        // is bracketed top and bottom.
        row.mUnderline = ((mDetails == true) && (day.mPeriods.Count > 1));

      }
      else
      {
        // In the basic layout the date cell is always white, and "brak" values are not greyed.
        row.Add((day.mDay.GetDate().ToShortDateString() + day.GetDayOfWeek()), Color.White,index++);
        row.Add(day.GetEntry(), color);    // wejście
        row.Add(day.GetExit(), color);    // wyjście
        row.Add(day.GetPresence(), color);   // obecność
      }
      cDataView.AddRow(row);
    }


    /// <summary>
    /// Takes Report so the same eight cells can be filled for a whole day (AddRow) or for a single
    /// period; the order must match the columns from Obecność to Noce.
    /// </summary>
    private void AddRowReport(DataViewRow row, Report report, Color color)
    {
      row.Add(report.GetPresence(),color); // obecność
      row.Add(report.GetWork(),color);     // praca
      row.Add(report.GetBusiness(),color); // służbowe
      row.Add(report.GetPause(),color);    // przerwa
      row.Add(report.GetComeLate(),color); // spóźnienie
      row.Add(report.GetExtraHalf(),color);// nadgodziny 50%
      row.Add(report.GetExtra(),color);    // nadgodziny 100%
      row.Add(report.GetNight(),color);    // noce
    }


    private void AddRowSummary(Report summary)
    {
      DataViewRow row = new DataViewRow(summary);
      if (Expert.IsActiveModuleRcp())
      {
        // Cells line up with the RCP columns: blanks stand where a total makes no sense (plan,
        // entry, exit).
        row.Add("Podsumowanie");
        row.Add("");                  // plan dzienny
        row.Add(summary.GetNorm());   // norma
        row.Add("");
        row.Add("");
        row.Add(summary.GetPresence());// obecność
        row.Add(summary.GetWork());    // praca
        row.Add(summary.GetBusiness());// służbowe
        row.Add(summary.GetPause());   // przerwa
        row.Add(summary.GetComeLate());// spóźnienie
        row.Add(summary.GetExtraHalf());// nadgodziny 50%
        row.Add(summary.GetExtra());   // nadgodziny 100%
        row.Add(summary.GetNight());   // noce
        row.Add(summary.GetBalance());   // bilans
      }
      else
      {
        row.Add("Podsumowanie");
        row.Add("");
        row.Add("");
        row.Add(summary.GetPresence());
      }
      cDataView.SetRowSummary(row);
    }


    private Color GetDayColor(Day day)
    {
      // Only weekends get a tint; every other day, holidays included, is white here.
      switch (day.GetDayOfWeek())
      {
        case DayOfWeek.Saturday : return mColorSaturday;
        case DayOfWeek.Sunday   : return mColorSunday;
        default                 : return Color.White;
      }
    }


    private void checkBoxDetails_CheckedChanged(object sender, EventArgs e)
    {
      mDetails = menuItemDetails.Checked = checkBoxDetails.Checked;
      // Rebuilds from the report already computed, without reloading events; nothing is drawn if
      // no report has been shown yet.
      if (cDataView.mRows.Count > 0)
        ShowReport();
    }

    private void menuItemDetails_CheckedChanged(object sender, EventArgs e)
    {
      checkBoxDetails.Checked = menuItemDetails.Checked;
    }

#region Component Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          // The context menu was created with this container, so disposing it also releases the
          // menu.
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.buttonReport = new System.Windows.Forms.Button();
      this.cPeriod = new ControlPeriod();
      this.cDataView = new ControlDataView();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.menuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemDetails = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemSeparatorOne = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemExport = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorTwo = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
      this.checkBoxDetails = new System.Windows.Forms.CheckBox();
      this.contextMenuStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonReport
      // 
      this.buttonReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.buttonReport.Location = new System.Drawing.Point(284, 3);
      this.buttonReport.Name = "buttonReport";
      this.buttonReport.Size = new System.Drawing.Size(95, 50);
      this.buttonReport.TabIndex = 22;
      this.buttonReport.Text = "Przelicz";
      this.buttonReport.UseVisualStyleBackColor = true;
      this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
      // 
      // cPeriod
      // 
      this.cPeriod.Location = new System.Drawing.Point(3, 3);
      this.cPeriod.Name = "cPeriod";
      this.cPeriod.Size = new System.Drawing.Size(280, 50);
      this.cPeriod.TabIndex = 23;
      // 
      // cDataView
      // 
      this.cDataView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cDataView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.cDataView.ContextMenuStrip = this.contextMenuStrip;
      this.cDataView.Location = new System.Drawing.Point(3, 57);
      this.cDataView.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.cDataView.Name = "cDataView";
      this.cDataView.Size = new System.Drawing.Size(634, 260);
      this.cDataView.TabIndex = 25;
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemEdit,
            this.toolStripSeparatorOne,
            this.menuItemDetails,
            this.menuItemSeparatorOne,
            this.menuItemExport,
            this.toolStripSeparatorTwo,
            this.menuItemPrintPreview,
            this.menuItemPrint});
      this.contextMenuStrip.Name = "contextMenuStrip";
      this.contextMenuStrip.Size = new System.Drawing.Size(168, 132);
      // 
      // menuItemEdit
      // 
      this.menuItemEdit.Name = "menuItemEdit";
      this.menuItemEdit.Size = new System.Drawing.Size(167, 22);
      this.menuItemEdit.Text = "Edytuj";
      // 
      // toolStripSeparatorOne
      // 
      this.toolStripSeparatorOne.Name = "toolStripSeparatorOne";
      this.toolStripSeparatorOne.Size = new System.Drawing.Size(164, 6);
      // 
      // menuItemDetails
      // 
      this.menuItemDetails.CheckOnClick = true;
      this.menuItemDetails.CheckedChanged += new System.EventHandler(this.menuItemDetails_CheckedChanged);
      this.menuItemDetails.Name = "menuItemDetails";
      this.menuItemDetails.Size = new System.Drawing.Size(167, 22);
      this.menuItemDetails.Text = "Pokaż szczegóły";
      // 
      // menuItemSeparatorOne
      // 
      this.menuItemSeparatorOne.Name = "menuItemSeparatorOne";
      this.menuItemSeparatorOne.Size = new System.Drawing.Size(164, 6);
      // 
      // menuItemExport
      // 
      this.menuItemExport.Name = "menuItemExport";
      this.menuItemExport.Size = new System.Drawing.Size(167, 22);
      this.menuItemExport.Text = "Eksportuj";
      // 
      // toolStripSeparatorTwo
      // 
      this.toolStripSeparatorTwo.Name = "toolStripSeparatorTwo";
      this.toolStripSeparatorTwo.Size = new System.Drawing.Size(164, 6);
      // 
      // menuItemPrintPreview
      // 
      this.menuItemPrintPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.menuItemPrintPreview.Name = "menuItemPrintPreview";
      this.menuItemPrintPreview.Size = new System.Drawing.Size(167, 22);
      this.menuItemPrintPreview.Text = "Podgląd wydruku";
      // 
      // menuItemPrint
      // 
      this.menuItemPrint.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.menuItemPrint.Name = "menuItemPrint";
      this.menuItemPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
      this.menuItemPrint.Size = new System.Drawing.Size(167, 22);
      this.menuItemPrint.Text = "Drukuj";
      // 
      // checkBoxDetails
      // 
      this.checkBoxDetails.AutoSize = true;
      this.checkBoxDetails.Location = new System.Drawing.Point(385, 21);
      this.checkBoxDetails.Name = "checkBoxDetails";
      this.checkBoxDetails.Size = new System.Drawing.Size(107, 17);
      this.checkBoxDetails.TabIndex = 42;
      this.checkBoxDetails.Text = "Pokaż szczegóły";
      this.checkBoxDetails.UseVisualStyleBackColor = true;
      this.checkBoxDetails.CheckedChanged += new System.EventHandler(this.checkBoxDetails_CheckedChanged);
      // 
      // ControlReport
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cDataView);
      this.Controls.Add(this.cPeriod);
      this.Controls.Add(this.buttonReport);
      this.Controls.Add(this.checkBoxDetails);
      this.Name = "ControlReport";
      this.Size = new System.Drawing.Size(640, 320);
      this.contextMenuStrip.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

#endregion


  }
}
