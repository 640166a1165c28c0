using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalcExe
{
    /// <summary>
    /// One line in the server window's MainPanel per connected session, refreshed by its timer.
    /// </summary>
    public class TSessionControl : UserControl
    {
        private TSession Session;

        private Label L_EndPoint;
        private Label L_LastMessage;
        private Label L_Requests;

        public TSessionControl(TSession _Session)
        {
            Session = _Session;
            InitializeComponent();
            RefreshValues();
        }

        public void RefreshValues()
        {
            L_EndPoint.Text = Session.EndPoint;
            L_LastMessage.Text = "Last message: " + Session.LastMessageTime.ToString("HH:mm:ss");
            L_Requests.Text = "Requests: " + Session.Tasks.Count.ToString();
        }

        private void InitializeComponent()
        {
            L_EndPoint = new Label { Location = new Point(3, 5), Size = new Size(160, 16) };
            L_LastMessage = new Label { Location = new Point(170, 5), Size = new Size(140, 16) };
            L_Requests = new Label { Location = new Point(315, 5), Size = new Size(100, 16) };

            Controls.Add(L_EndPoint);
            Controls.Add(L_LastMessage);
            Controls.Add(L_Requests);

            BorderStyle = BorderStyle.FixedSingle;
            Name = "TSessionControl";
            Size = new Size(600, 28);
        }
    }
}
