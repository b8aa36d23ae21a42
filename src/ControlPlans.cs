/*
 * Shows one month of work plans as a grid and keeps its column widths between sessions. Picking a
 * year or month stores it and calls ShowPlan, which rebuilds the grid from scratch: four fixed
 * columns, one column per day, a row for Employee.mLoged and a summary row counting working people
 * per day. GetDayColor picks each day cell's colour, and SetDay rewrites one day and refreshes its
 * row totals and its summary cell. Settings pass through the static mData group: LoadData reads it
 * once from Init and then clears it, and SaveData writes the same "Template" and "Table" keys
 * back.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PelviRel
{
    public partial class ControlPlans : ControlModule
    {
        /// <summary>
        /// Year and zero-based month start at -1 so that ShowPlan does nothing until both combo
        /// boxes have produced a value.
        /// </summary>
        private int mYear = -1;
        private int mMonth = -1;
        private int mDays = 0;

        /// <summary>
        /// Static, so it is shared by every instance; LoadData consumes it once and sets it back to
        /// null.
        /// </summary>
        public static DataStreamGroup mData = null;

        ///////////////////////////////////////////////////////
        // Kontroler wyświetlający i pozwalający edytować plany pracy pracowników
        ///////////////////////////////////////////////////////
        public ControlPlans()
        {
            // Creates the child controls and wires the combo box handlers, so it must run before
            // anything below touches them.
            InitializeComponent();
            // mName also names the settings group written by SaveData.
            mName = "Plans";
            mTitle = "Plany pracy";
            mHelpTopicId = "40";
        }

        /// <summary>
        /// Configures the grid, fills the year list, selects the current month and then applies
        /// saved settings.
        /// </summary>
        public override void Init()
        {
            // Przygotowanie tabeli wyświetlającej plany
            mTemplateName = "Plany pracy";
            // mColFreeze is given the value 3 here.
            cDataView.mHeadSize = 30;
            cDataView.mRowSize = 45;
            cDataView.mColFreeze = 3;
            cDataView.mSelCell = true;
            cDataView.mSelCells = true;
            cDataView.mSelColumn = true;
            cDataView.mSelColumns = true;
            cDataView.mSelRows = true;

            // Przygotowanie pola wyboru roku
            Helper.FillYears(comboBoxYear);

            // Ustawienie miesiąca na bieżący
            this.comboBoxMonth.SelectedIndex = DateTime.Today.Month - 1;

            // Załadowanie zapamietanych ustawień
            LoadData();
        }

        // Załadowanie danych z pliku konfiguracyjnego
        public void LoadData()
        {
            // With no saved settings there is nothing to apply.
            if (mData == null) return;
            foreach (DataStreamItem item in mData.mItems)
            {
                // Item names match the keys written by SaveData and SaveTable; unknown names are
                // ignored.
                switch (item.mName)
                {
                    case "Template":
                        item.Get(ref this.mTemplateActive);
                        break;
                    case "Table":
                        // Widths are applied only when the saved value count equals the current
                        // column count, because ShowPlan creates 4 + days-in-month columns. Widths
                        // saved while a 31-day month was shown (35 columns) are skipped while a
                        // 30-day month (34 columns) is shown.
                        LoadTable(item);
                        break;
                }
            }
            // Kontrolka jest tworzona po załadowaniu danych
            mData = null;
        }

        // Załadowanie ustawień tabeli
        private void LoadTable(DataStreamItem data)
        {
            // Tylko jeżeli ilość kolumn jest taka sama jak zachowana informacja (dzięki temu po zmianie ilości kolumn nie następuje błąd programu)
            if (this.cDataView.mColumns.Count == data.mValues.Count)
            {
                // Załadowanie szerokości kolumn
                for (int column = 0; column < this.cDataView.mColumns.Count; column++)
                    this.cDataView.mColumns[column].mSize = data.GetInt(column);
                // Uaktualnienie tabeli
                this.cDataView.UpdateColumnsSize();
            }
        }

        // Zapamiętanie danych w pliku konfiguracyjnym
        public override void SaveData(DataStream stream)
        {
            // Everything is wrapped in a group named after mName and closed by EndGroup, so
            // LoadData sees Template and Table as items of one group.
            stream.AddGroup(mName);
            // Zapamiętanie aktywacji szablonu
            stream.AddData("Template", this.mTemplateActive);
            // Zapamiętanie ustawień tabeli
            SaveTable(stream);

            stream.EndGroup();
        }

        // Zapamiętanie ustawień tabeli w pliku konfiguracyjnym
        private void SaveTable(DataStream stream)
        {
            // One value per current column, in column order, which is the index LoadTable reads
            // each width back by.
            stream.AddData("Table");
            foreach (DataViewColumn column in cDataView.mColumns)
                stream.AddValue(column.mSize);
        }

        // Pokazanie kontrolera
        public override void ShowModule()
        {
            base.ShowModule();
            // After the base class has shown the module, it is registered with the main form.
            Settings.mFormMain.SetModule(this);
        }

        // Ukrycie kontrolera
        public override void HideModule()
        {
            base.HideModule();
        }

        // Wyświetlenie planów za wybrany rok
        private void comboBoxYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            mYear = int.Parse(this.comboBoxYear.Text);
            ShowPlan();
        }

        // Wyświetlenie planów za wybrany miesiąc
        private void comboBoxMonth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is zero-based, so January is 0; ShowPlan adds 1 wherever a calendar
            // month is needed.
            mMonth = this.comboBoxMonth.SelectedIndex;
            ShowPlan();
        }

        // Wyświetlenie planów wybranego pracownika
        private void ShowPlan()
        {
            // Until both year and month are known no plan can be built; setting the month in Init
            // can reach here before a year is chosen.
            if (mYear == -1 || mMonth == -1) return;

            DateTime start = new DateTime(mYear, mMonth + 1, 1);
            // DaysInMonth sets the number of day columns; in a leap year February gives 29, so the
            // grid has 4 + 29 = 33 columns.
            mDays = DateTime.DaysInMonth(mYear, mMonth + 1);

            // Wyczyszczenie tabeli
            this.cDataView.Clear();

            // Dodanie pierwszej kolumny z nazwami pracowników
            this.cDataView.AddColumn("Pracownik", 80, DataType.Text, SortType.Text, 0, true, false, false, Align.Left);
            // Dodanie drugiej kolumny z ilością godzin w miesiącu
            this.cDataView.AddColumn("Praca", 40, DataType.Text, SortType.Text, 1, true, false, false, Align.Center);
            // Dodanie trzeciej kolumny z nieobecnościami w miesiącu
            this.cDataView.AddColumn("Nieobecność", 40, DataType.Text, SortType.Number, 2, true, false, false, Align.Center);
            // Dodanie czwartej kolumny z dniami wolnymi w miesiącu
            this.cDataView.AddColumn("Wolne", 40, DataType.Text, SortType.Number, 3, true, false, false, Align.Center);
            // Dodanie kolumn z numerami dni w miesiącu
            for (int day = 1; day <= mDays; day++)
            {
                // Each header is the day number, a line break and the weekday text for start;
                // start then moves on one day so the weekday follows the calendar.
                this.cDataView.AddColumn(day + "\n" + Day.GetDayOfWeek((int)start.DayOfWeek), 34, DataType.Text, SortType.None, 4, false, false, false, Align.Center, Align.Right);
                start = start.AddDays(1);
            }

            // Dodawanie wierszy z nazwiskami pracowników i godzinami
            AddRow(Employee.mLoged);
            // Runs after the rows are added, because GetWorking counts across the rows already in
            // the grid.
            AddRowSummary(mDays);

            // Posortowanie wierszy
            this.cDataView.SortRows();
            // Uaktualnienie danych w tabeli
            this.cDataView.UpdateData();
        }

        // Dodanie danych do wiersza tabeli
        private void AddRow(Employee employee)
        {
            // Pobranie planu pracownika
            Plan plan = employee.GetPlan(mYear, mMonth + 1);
            // Utworzenie wiersza w tabeli
            DataViewRow row = new DataViewRow(plan);
            // Cell order matters: SetDay later rewrites cells 1 to 3 by index as the work, absence
            // and free totals.
            row.Add(employee.FullNameBreak, Color.White);
            row.Add(plan.GetWork(), Color.White);
            row.Add(plan.GetAbsence(), Color.White);
            row.Add(plan.GetFree(), Color.White);
            foreach (Day day in plan.mDays)
                row.Add(day.ToString("p"), GetDayColor(day, employee), day);
            // Dodanie wiersza do tabeli
            this.cDataView.AddRow(row);
        }

        /// <summary>
        /// Builds the summary row with blank cells under the four fixed columns and one working
        /// count per day.
        /// </summary>
        private void AddRowSummary(int days)
        {
            DataViewRow row = new DataViewRow(null);
            row.Add("Liczba\npracujących");
            row.Add("");
            row.Add("");
            row.Add("");
            for (int d = 0; d < days; d++)
                row.Add(GetWorking(d));
            this.cDataView.SetRowSummary(row);
        }

        // Ustalenie koloru dnia na podstawie jego typu
        static Color mColorHoliday = Color.FromArgb(255, 255, 200);
        static Color mColorAbsence = Color.FromArgb(255, 210, 210);
        static Color mColorExtraHalf = Color.FromArgb(235, 235, 235);
        static Color mColorExtraFull = Color.FromArgb(210, 255, 210);
        static Color mColorExtraMakeUp = Color.FromArgb(255, 200, 255);
        static Color mColorRightToExtraHoursChanged = Color.FromArgb(210, 210, 255);
        static Color mColorSpecialTime = Color.FromArgb(200, 255, 255);
        static Color mColorSpecialTimeReceipt = Color.FromArgb(170, 220, 220);
        static Color mColorSpecialTimeArt188 = Color.FromArgb(255, 180, 220);
        static Color mColorTemplateWeekend = Color.FromArgb(230, 230, 230);
        static Color mColorEquivalentWorked = Color.FromArgb(210, 210, 255);
        static Color mColorEquivalentDayPause = Color.FromArgb(255, 180, 110);
        static Color mColorEquivalentWeekPause = Color.FromArgb(255, 180, 180);
        private Color GetDayColor(Day day, Employee employee)
        {
            // An explicit description colour overrides every type-based rule below.
            if (day.mDescription)
                return day.mDescriptionColor;
            switch (day.mType)
            {
                case Day.Type.Free:
                    return day.mHoliday ? mColorHoliday : DataViewCell.mColor;
                case Day.Type.Equivalent:
                    return DataViewCell.mColor;
                case Day.Type.ShiftWork:
                case Day.Type.Work:
                    // For work days the checks run in a fixed order: the special time kinds first,
                    // then holiday, then extra time, so a holiday with special time shows the
                    // special colour.
                    if (day.mSpecialTime == Day.SpecialTime.Receipt) return mColorSpecialTimeReceipt;
                    if (day.mSpecialTime == Day.SpecialTime.Special) return mColorSpecialTime;
                    if (day.mSpecialTime == Day.SpecialTime.Art188) return mColorSpecialTimeArt188;
                    if (day.mHoliday) return mColorHoliday;
                    if (day.mExtraTime == Day.ExtraTime.ExtraHalf) return mColorExtraHalf;
                    if (day.mExtraTime == Day.ExtraTime.ExtraFull) return mColorExtraFull;
                    if (day.mExtraTime == Day.ExtraTime.MakeUp) return mColorExtraMakeUp;
                    // Only extra time values other than ExtraHalf, ExtraFull and MakeUp reach
                    // here. With a negative mExtraHour the expected integer value is 0, otherwise
                    // 1; any day whose value differs gets its own colour.
                    if ((int)day.mExtraTime != (employee.mExtraHour < 0 ? 0 : 1)) return mColorRightToExtraHoursChanged;
                    return Color.White;
                case Day.Type.Absence:
                    return mColorAbsence;
                case Day.Type.Holiday:
                    return mColorHoliday;
            }
            // Day types not handled in the switch fall back to white.
            return Color.White;
        }

        // Sprawdzenie ile osób pracuje w danym dniu
        private string GetWorking(int day)
        {
            // Counts Work days and ShiftWork days not flagged as shift free; an empty string
            // rather than "0" is shown when nobody works.
            int cnt = 0;
            foreach (DataViewRow row in this.cDataView.mRows)
            {
                // The day argument is a zero-based index into each plan's day list, so day 0 is
                // the first of the month.
                Day d = ((Plan)row.mTag).mDays[day];
                if (d.mType == Day.Type.Work || (d.mType == Day.Type.ShiftWork && !d.mShiftWorkFree)) cnt++;
            }
            if (cnt == 0) return "";
            return cnt.ToString();
        }

        // Ustawienie danych w komórce
        private void SetDay(DataViewCell cell, Day dayData)
        {
            // The row tag holds the Plan set in AddRow; the day data is copied into the cell's Day
            // and the plan is updated before any text is rebuilt.
            Plan plan = (Plan)cell.mRow.mTag;
            Day day = (Day)cell.mTag;
            day.CopyFrom(dayData);
            plan.Update(day);
            // The text, colour and the three total cells are rewritten, so the row matches the
            // changed plan without rebuilding the grid.
            cell.mText = day.ToString("p");
            cell.SetColor(GetDayColor(day, plan.mEmployee));
            cell.mRow.mCells[1].mText = plan.GetWork();
            cell.mRow.mCells[2].mText = plan.GetAbsence();
            cell.mRow.mCells[3].mText = plan.GetFree();
            // Aktualizuje liczbę pracujących
            this.cDataView.mRowSummary.mCells[cell.mColumn.mIndex].mText = GetWorking(day.mDay - 1);
        }

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // Frees designer-created components only on an explicit dispose, then lets the base
            // class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
