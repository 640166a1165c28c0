/*
 * Builds one fixed-layout row for a session: labels show its end point, last message time and
 * request count, and buttons open log viewers, the data cache viewer or close the session. The
 * labels are filled from the session when the row is built and again on each RefreshValues call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalcExe
{
    /// <summary>
    /// One line in the server window's MainPanel per connected session, refreshed by its timer;
    /// its buttons show the session's logs and data cache and close it.
    /// </summary>
    public class TSessionControl : UserControl
    {
        private TSession Session;

        private Label L_EndPoint;
        private Label L_LastMessage;
        private Label L_Requests;
        private TDataCacheViewer DataCacheViewer;

        public TSessionControl(TSession _Session)
        {
            Session = _Session;
            // Creates the labels that RefreshValues fills, so it must run first.
            InitializeComponent();
            RefreshValues();
        }

        public void RefreshValues()
        {
            L_EndPoint.Text = Session.EndPoint;
            // The 24-hour time only, e.g. 14:05:09; the date is not shown.
            L_LastMessage.Text = "Last message: " + Session.LastMessageTime.ToString("HH:mm:ss");
            L_Requests.Text = "Requests: " + Session.Tasks.Count.ToString();
        }

        private void BTN_DataCache_Click(object sender, EventArgs e)
        {
            // Reuses the open viewer, and creates a new one only if there is none or the user
            // closed it.
            if (DataCacheViewer == null || DataCacheViewer.IsDisposed) DataCacheViewer = new TDataCacheViewer();
            DataCacheViewer.MyShow(Session.DataCache);
        }

        private void InitializeComponent()
        {
            L_EndPoint = new Label { Location = new Point(3, 5), Size = new Size(120, 16) };
            L_LastMessage = new Label { Location = new Point(125, 5), Size = new Size(135, 16) };
            L_Requests = new Label { Location = new Point(262, 5), Size = new Size(80, 16) };

            Controls.Add(L_EndPoint);
            Controls.Add(L_LastMessage);
            Controls.Add(L_Requests);
            AddButton("BTN_Input", "Input", 345, 50, (s, e) => new TLogViewer(Session.Input, "Input messages:").Show());
            AddButton("BTN_Output", "Output", 395, 50, (s, e) => new TLogViewer(Session.Output, "Output messages:").Show());
            AddButton("BTN_Errors", "Errors", 445, 50, (s, e) => new TLogViewer(Session.Errors, "Errors:").Show());
            AddButton("BTN_DataCache", "Data cache", 495, 70, BTN_DataCache_Click);
            AddButton("BTN_Close", "Close", 565, 50, (s, e) => Session.Close());

            BorderStyle = BorderStyle.FixedSingle;
            Name = "TSessionControl";
            Size = new Size(620, 28);
        }

        private void AddButton(string Name, string Text, int X, int Width, EventHandler Click)
        {
            // Each button starts at X and has the same top and height, so it fits inside the
            // 28-high row.
            var B = new Button { Name = Name, Text = Text, Location = new Point(X, 2), Size = new Size(Width, 22) };
            B.Click += Click;
            Controls.Add(B);
        }
    }
}
