/*
 * Serves as the base UserControl for the program's modules. ShowModule runs Init once, guarded by
 * mInit, before making the control visible. The template methods return empty defaults that a
 * subclass can override.
 */
using System;
using System.Windows.Forms;

namespace PelviRel
{
    public class ControlModule : UserControl
    {
        #region variables declaration

        // czy jest zainicjowany
        public bool mInit = false;
        //nazwa
        public string mName = "";
        //  zmienna zawiarająca nazwę szablonu
        public string mTemplateName = "";
        //  tytuł
        public string mTitle = "";
        //  informacja z nazwa szablonu
        public string mTemplateActive = "Podstawowy";
        //identyfikator pomocy modułu
        public string mHelpTopicId = "0";

        private System.ComponentModel.IContainer components = null;

        #endregion

        // ***********************************************************************
        public ControlModule()
            : base()
        {
            // The base constructor runs first, so a subclass constructor can set fields such as
            // mTitle after its own InitializeComponent.
            InitializeComponent();
        } // Create

        // ***********************************************************************
        public virtual void Init()
        {
        } // Init

        // ***********************************************************************
        public virtual void ShowModule()
        {
            // mInit is set before calling Init, so Init runs only on the first show even if it
            // calls ShowModule itself.
            if (mInit == false)
            {
                mInit = true;
                Init();
            }
            Visible = true;
        }

        // ***********************************************************************
        public virtual void HideModule()
        {
            // Only hides the control; mInit stays true, so a later ShowModule does not run Init
            // again.
            Visible = false;
        }

        // ***********************************************************************
        public virtual void SaveData(DataStream stream)
        {
        }

        // ***********************************************************************
        public virtual String GetTemplateData(String data)
        {
            // By default, no value exists for any field name.
            return "";
        }

        // ***********************************************************************
        public virtual String[] GetTemplateData()
        {
            // An empty array means the module has no template fields.
            return new String[0];
        }

        // ***********************************************************************
        public virtual String GetTemplateTableData(String table, String data, int row)
        {
            return "";
        }
        // ***********************************************************************
        public virtual String GetTemplateTableSummary(String table, String data)
        {
            return "";
        }
        // ***********************************************************************
        public virtual String[] GetTableTemplateData(String table)
        {
            // By default, no table has any columns.
            return new String[0];
        }

        // ***********************************************************************
        public virtual Boolean CheckTemplateTableRow(String table, int index)
        {
            // By default, every row is rejected.
            return false;
        }

        // ***********************************************************************
        //get name for selected template
        public String GetTemplateActiveFullname()
        {
            // For example, template name "Raport" with the active template "Podstawowy" gives
            // "Raport - Podstawowy.dat". Only an empty mTemplateActive yields "", so an empty
            // mTemplateName still produces " - Podstawowy.dat".
            return mTemplateActive != "" ? mTemplateName + " - " + mTemplateActive + ".dat" : "";
        }

        // ***********************************************************************
        public virtual String[] GetTemplateTables()
        {
            // The default is a single table named "Default".
            return new String[] { "Default" };
        }

        // ***********************************************************************
        public virtual Boolean CheckTemplateTableData(String table, String data)
        {
            // By default, every table and data pair is accepted.
            return true;
        }
        // ***********************************************************************
        // check if get template table summary
        public virtual Boolean HaveTemplateTableSummary()
        {
            // When this is false, GetTemplateTableSummary's empty result is the default.
            return false;
        }

        // ***********************************************************************
        protected override void Dispose(bool disposing)
        {
            // components holds only what this class's InitializeComponent created; a subclass
            // disposes its own container and then calls this.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ***********************************************************************
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    } // class ControlModule
} // namespace PelviRel
