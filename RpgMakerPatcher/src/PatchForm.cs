/*
 * A fixed-size dialog whose button runs Patcher.RunPatchUI_Start synchronously, with a progress
 * callback that updates the bar. Success is judged afterwards only by whether the bar reached its
 * maximum. If it did not, the button is enabled again so the user can retry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RpgMakerPatcher {

	/// <summary>
	/// The patch exe's window: the patch's label, a button that applies it, and its progress.
	/// </summary>
	public class PatchForm : Form {
		private readonly Label label = new Label();
		private readonly Button patchButton = new Button();
		private readonly ProgressBar progressBar = new ProgressBar();
		private readonly Label statusLabel = new Label();

		public PatchForm(string labelContent) {
			Text = "Patch";
			ClientSize = new Size(400, 170);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;

			label.Text = labelContent;
			label.SetBounds(10, 10, 380, 60);
			patchButton.Text = "Patch";
			patchButton.SetBounds(10, 75, 100, 28);
			patchButton.Click += PatchButton_Click;
			progressBar.SetBounds(120, 78, 270, 22);
			statusLabel.SetBounds(10, 115, 380, 40);

			Controls.AddRange(new Control[] { label, patchButton, progressBar, statusLabel });
		}

		private void PatchButton_Click(object sender, EventArgs e) {
			patchButton.Enabled = false;
			statusLabel.Text = "Patching...";
			// Repaints immediately, because the patch runs on this thread and normal painting
			// would wait until it returns.
			statusLabel.Refresh();
			Patcher.RunPatchUI_Start(this, (num, total) => {
				progressBar.Maximum = total;
				// The value is clamped because setting Value above Maximum throws.
				progressBar.Value = Math.Min(num, total);
				progressBar.Refresh();
			});
			// If the callback never ran, Value and Maximum keep their defaults of 0 and 100, so
			// this reads as not patched.
			bool finished = progressBar.Value == progressBar.Maximum;
			statusLabel.Text = finished ? "Finished: the game is patched." : "Not patched.";
			patchButton.Enabled = !finished;
		}

	}
}
