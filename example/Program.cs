// 例のホスト: ホストプログラムの代わりにプラグインを読み込み、パッド "Pad" を繋ぎ、
// 標準入力の一行（X Y Z Rz POV [押したボタン番号...]）を一フレームとして Update を呼ぶ。
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.DirectInput;
using MikuMikuPlugin;

/// <summary>
/// Builds a one-model scene with bones center and head, each with a single motion layer; Pose
/// prints that layer.
/// </summary>
static class Program {
    [STAThread]
    static void Main(string[] args) {
        var scene = new Scene();
        var model = new Model { Name = "model" };
        foreach (var name in new[] { "center", "head" }) {
            var bone = new Bone { Name = name };
            bone.Layers.Add(new MotionLayer());
            model.Bones.Add(bone);
        }
        scene.Models.Add(model);
        // The pad is attached before plugin.Enabled runs: the tests show that Enabled with no pad
        // attached leaves the pad name at "-" and moves nothing.
        var pad = new DeviceInstance { InstanceGuid = Guid.NewGuid(), ProductName = "Pad" };
        Manager.Attached.Add(pad);

        IResidentPlugin plugin = new UgoBone.PadBonePlugin();
        var form = new Form { Text = plugin.Description, Width = 300, Height = 400 };
        plugin.Scene = scene;
        plugin.ApplicationForm = form;
        // on tracks whether the plugin is enabled. The click handler and the Invoke callback both
        // run on the UI thread, and while on is false Update is skipped.
        bool on = true;
        var button = new Button { Image = plugin.Image, Text = plugin.Text, Dock = DockStyle.Top, Height = 64, TextImageRelation = TextImageRelation.ImageBeforeText };
        button.Click += (s, e) => {
            if (on) plugin.Disabled(); else plugin.Enabled();
            on = !on;
        };
        var panel = plugin.CreateControl();
        panel.Dock = DockStyle.Fill;
        form.Controls.Add(panel);
        form.Controls.Add(button);

        plugin.Initialize();
        // File.Exists(null) is false, so with no argument nothing is loaded or saved. Saved
        // settings are restored after Initialize and before Enabled.
        string file = args.Length > 0 ? args[0] : null;
        if (File.Exists(file)) {
            using (var s = File.OpenRead(file)) ((ICanSavePlugin)plugin).OnLoadProject(s);
        }
        plugin.Enabled();

        // The reader starts on Shown so that the form's handle exists for Invoke. As a background
        // thread it does not keep the process running after Main returns.
        form.Shown += (s, e) => new Thread(() => {
            try {
                string line;
                for (int frame = 0; (line = Console.ReadLine()) != null; ) {
                    var state = new JoystickState();
                    try {
                        // A null separator splits on whitespace: "32768 32768 0 32768 -1 5"
                        // centres X, Y and Rz, fully deflects Z, centres the hat and presses
                        // button 5. A non-number, fewer than five numbers or a button outside
                        // 0..127 throws a SystemException, and the line is skipped without using
                        // up a frame number.
                        int[] n = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
                        state.X = n[0]; state.Y = n[1]; state.Z = n[2]; state.Rz = n[3];
                        state.PointOfView[0] = n[4];
                        foreach (int b in n.Skip(5)) state.Buttons[b] = 0x80;
                    } catch (SystemException) {
                        Console.WriteLine("skipped (X Y Z Rz POV [buttons...]): " + line);
                        continue;
                    }
                    // Invoke waits for the UI thread to apply the state and run Update, so the
                    // pose printed next comes from this frame.
                    form.Invoke((Action)(() => {
                        pad.State = state;
                        if (on) plugin.Update(frame, 1 / 30f);
                    }));
                    Console.WriteLine("frame " + frame++ + ": " + string.Join("; ", model.Bones.Select(Pose)));
                }
                form.Invoke((Action)form.Close);
            } catch (InvalidOperationException) {
                // ウィンドウが先に閉じられた
            }
        }) { IsBackground = true }.Start();
        Application.Run(form);

        plugin.Disabled();
        if (file != null) {
            using (var s = ((ICanSavePlugin)plugin).OnSaveProject())
            using (var f = File.Create(file)) {
                // Rewound because CopyTo copies from the current position.
                s.Position = 0;
                s.CopyTo(f);
            }
        }
        plugin.Dispose();
    }

    static string Pose(Bone bone) {
        var m = bone.Layers[0].CurrentLocalMotion;
        return string.Format("{0} Move=({1:0.###}, {2:0.###}, {3:0.###}) Rotation=({4:0.###}, {5:0.###}, {6:0.###}, {7:0.###})",
            bone.Name, m.Move.X, m.Move.Y, m.Move.Z, m.Rotation.X, m.Rotation.Y, m.Rotation.Z, m.Rotation.W);
    }
}
