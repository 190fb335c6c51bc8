/*
 * Drives PadBonePlugin through a stub pad and a two-bone model, checking the pose written to
 * center, the panel's status labels and the saved settings. The constructor attaches one pad,
 * targets model and center through the panel and enables the plugin, so each test starts live.
 * Frame replaces the pad state and runs one 1/30 s Update.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DxMath;
using Microsoft.DirectX.DirectInput;
using MikuMikuPlugin;
using UgoBone;
using Xunit;

// ホストと同じ順でプラグインを呼ぶ。パッドの一覧は static なので、テストはこのクラス一つで順に走る。
public class PadBonePluginTests {
    const int C = 32768;
    readonly Model model = new Model { Name = "model" };
    readonly Bone center = new Bone { Name = "center" }, head = new Bone { Name = "head" };
    readonly DeviceInstance pad = new DeviceInstance { InstanceGuid = Guid.NewGuid(), ProductName = "Pad" };
    readonly PadBonePlugin plugin = new PadBonePlugin();
    readonly MyUserControl ui;

    public PadBonePluginTests() {
        // Two layers on center and one on head let the tests check that every target layer is
        // written and that another bone is left alone.
        center.Layers.Add(new MotionLayer());
        center.Layers.Add(new MotionLayer());
        head.Layers.Add(new MotionLayer());
        model.Bones.Add(center);
        model.Bones.Add(head);
        plugin.Scene = new Scene();
        plugin.Scene.Models.Add(model);
        Manager.Attached.Clear();
        Manager.Attached.Add(pad);
        ui = (MyUserControl)plugin.CreateControl();
        plugin.Initialize();
        ui.TargetModelName = "model";
        ui.TargetBoneName = "center";
        plugin.Enabled();
    }

    // 一フレーム: 例のホストの入力行と同じ並び
    void Frame(int x, int y, int z, int rz, int pov, params int[] buttons) {
        // A fresh state releases every button and the hat, so input held over several frames must
        // be passed on each call.
        pad.State = new JoystickState { X = x, Y = y, Z = z, Rz = rz };
        pad.State.PointOfView[0] = pov;
        foreach (int b in buttons) pad.State.Buttons[b] = 0x80;
        plugin.Update(0, 1 / 30f);
    }

    MotionData Pose {
        get { return center.Layers[0].CurrentLocalMotion; }
    }

    static void AssertRotation(float x, float y, float z, float w, Quaternion q) {
        Assert.Equal(new[] { x, y, z, w }, new[] { q.X, q.Y, q.Z, q.W }, (a, b) => Math.Abs(a - b) < 1e-3);
    }

    [Fact]
    public void Button_and_panel() {
        Assert.Equal(32, plugin.Image.Width);
        Assert.Equal(16, plugin.SmallImage.Width);
        Assert.Equal("Control" + Environment.NewLine + "Bone", plugin.EnglishText);
        Assert.True(ui.IsUsePad);
        Assert.Equal(0, ui.ControlType);
    }

    [Fact]
    public void Enabled_shows_pad_disabled_clears_and_no_pad_moves_nothing() {
        Assert.Equal("Pad", ui.PadName);
        ui.IsUsePad = false;
        Frame(C, C, 0, C, -1);
        Assert.Equal(Vector3.Zero, Pose.Move);
        plugin.Disabled();
        Assert.Equal(new[] { "-", "-", "-", "-" }, new[] { ui.PadName, ui.MaxSpeed, ui.ModelFound, ui.BoneFound });

        Manager.Attached.Clear();
        ui.IsUsePad = true;
        plugin.Enabled();
        Assert.Equal("-", ui.PadName);
        Frame(C, C, 0, C, -1);
        Assert.Equal(Vector3.Zero, Pose.Move);
    }

    [Fact]
    public void TypeA_thrusts_along_Z_faster_each_frame_and_turns() {
        Frame(C, C, 0, C, -1);
        float first = Pose.Move.Z;
        Frame(C, C, 0, C, -1);
        Assert.True(first > 0 && Pose.Move.Z > 2 * first);
        Frame(C, C, C, C, -1, 5);
        Assert.Equal(first * 3 + 2, Pose.Move.Z, 3);

        plugin.Enabled();
        Frame(65535, C, C, C, -1, 9);
        // Full X deflection turns 0.08 rad about Y in one frame: the quaternion holds the sin and
        // cos of the half-angle, 0.04.
        AssertRotation(0, (float)Math.Sin(0.04), 0, (float)Math.Cos(0.04), Pose.Rotation);
    }

    [Fact]
    public void TypeB_turns_slides_and_steps_45_degrees() {
        ui.ControlType = 1;
        Frame(65535, C, C, C, -1);
        AssertRotation(0, (float)Math.Sin(0.04), 0, (float)Math.Cos(0.04), Pose.Rotation);
        // 向きを変えた後は、ボーン自身の X 軸に沿って動き、その軸の周りに回る
        Frame(65535, C, C, C, -1, 4);
        // 2·cos(0.08) ≈ 1.994 is a step of length 2 along the X axis turned 0.08 rad about Y,
        // checked to two decimals.
        Assert.Equal(2 * Math.Cos(0.08), Pose.Move.X, 2);
        Frame(C, C, C, C, 0, 4);
        float s1 = (float)Math.Sin(0.04), c1 = (float)Math.Cos(0.04), s2 = (float)Math.Sin(Math.PI / 8), c2 = (float)Math.Cos(Math.PI / 8);
        // This is yaw(0.08) × rotX(−π/4) by the stub's product, so the hat's 45° step is taken
        // about the bone's already turned X axis.
        AssertRotation(-c1 * s2, s1 * c2, s1 * s2, c1 * c2, Pose.Rotation);
    }

    [Fact]
    public void Hat_steps_speed_once_a_press_down_to_zero() {
        Frame(C, C, C, C, 0);
        Assert.Equal("4", ui.MaxSpeed);
        Frame(C, C, C, C, 0);
        Assert.Equal("4", ui.MaxSpeed);
        // Each down press (18000, 180°) follows a release at -1, so all four count, taking 4 to 0.
        // At 0 even full Z thrust leaves the position at zero.
        for (int i = 0; i < 4; i++) {
            Frame(C, C, C, C, -1);
            Frame(C, C, C, C, 18000);
        }
        Assert.Equal("0", ui.MaxSpeed);
        Frame(C, C, 0, C, -1);
        Assert.Equal(Vector3.Zero, Pose.Move);
    }

    [Fact]
    public void Buttons_8_and_9_reset_rotation_and_position() {
        Frame(65535, C, 0, C, -1);
        // Button 8 alone clears the previous frame's turn but keeps the distance moved along Z;
        // button 9 then clears the position.
        Frame(C, C, C, C, -1, 8);
        AssertRotation(0, 0, 0, 1, Pose.Rotation);
        Assert.NotEqual(0, Pose.Move.Z);
        Frame(C, C, C, C, -1, 9);
        Assert.Equal(Vector3.Zero, Pose.Move);
    }

    [Fact]
    public void Target_found_gets_pose_on_every_layer_and_missing_one_moves_nothing() {
        Frame(C, C, 0, C, -1);
        Assert.Equal("有", ui.ModelFound);
        Assert.Equal("有", ui.BoneFound);
        // Layer 1 must equal layer 0, and head keeps the default MotionData.
        Assert.Equal(Pose, center.Layers[1].CurrentLocalMotion);
        Assert.Equal(new MotionData(), head.Layers[0].CurrentLocalMotion);

        var before = Pose;
        ui.TargetBoneName = "none";
        Frame(C, C, 0, C, -1);
        Assert.Equal("無", ui.BoneFound);
        ui.TargetModelName = "none";
        Frame(C, C, 0, C, -1);
        Assert.Equal("無", ui.ModelFound);
        Assert.Equal(before, Pose);
        Assert.Equal(new MotionData(), head.Layers[0].CurrentLocalMotion);
    }

    MemoryStream SaveChanged() {
        // Non-ASCII names and a ':' inside a value check that the UTF-8 key:value lines give back
        // the exact text.
        ui.TargetModelName = "モデル";
        ui.TargetBoneName = "頭:左";
        ui.NoRotThr = 100;
        ui.NoSlideThr = 200;
        ui.IsUsePad = false;
        ui.IsTurn = true;
        ui.ControlType = 1;
        var ms = (MemoryStream)plugin.OnSaveProject();
        // Rewound so that OnLoadProject reads from the start.
        ms.Position = 0;
        return ms;
    }

    [Fact]
    public void Save_writes_utf8_key_value_lines() {
        var lines = Encoding.UTF8.GetString(SaveChanged().ToArray()).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        // Sorted by ordinal, so only the content of the lines is fixed, not their order. Decimals
        // appear without a fraction, and bools as True and False.
        Assert.Equal(new[] { "ControlType:1", "IsTurn:True", "IsUsePad:False", "NoRotThr:100", "NoSlideThr:200", "TargetBoneName:頭:左", "TargetModelName:モデル" }, lines.OrderBy(l => l, StringComparer.Ordinal));
    }

    [Fact]
    public void Load_sets_every_field_back() {
        // Only CreateControl has run on this plugin, with no Scene, Initialize or Enabled, yet
        // loading must fill every panel field.
        var loaded = new PadBonePlugin();
        var panel = (MyUserControl)loaded.CreateControl();
        loaded.OnLoadProject(SaveChanged());
        Assert.Equal(new object[] { "モデル", "頭:左", 100m, 200m, false, true, 1 },
            new object[] { panel.TargetModelName, panel.TargetBoneName, panel.NoRotThr, panel.NoSlideThr, panel.IsUsePad, panel.IsTurn, panel.ControlType });
    }

    [Fact]
    public void Dead_zones_ignore_deflection_within_and_not_beyond() {
        ui.NoRotThr = 1000;
        ui.NoSlideThr = 1000;
        Frame(C + 1000, C - 1000, C - 1000, C + 1000, -1);
        // Exactly 1000 on every axis stays inside the dead zones: the pose is zero move with the
        // identity rotation (W = 1), not the all-zero default.
        Assert.Equal(new MotionData { Rotation = new Quaternion(Vector3.Zero, 1) }, Pose);
        Frame(C + 1001, C, C, C, -1);
        Assert.NotEqual(0, Pose.Rotation.Y);
        Frame(C, C, C - 1001, C, -1);
        Assert.NotEqual(0, Pose.Move.Z);
    }

    [Fact]
    public void IsTurn_reverses_turns_about_X_and_Z() {
        ui.IsTurn = true;
        Frame(C, 0, C, C, -1);
        AssertRotation(-(float)Math.Sin(0.04), 0, 0, (float)Math.Cos(0.04), Pose.Rotation);
        // The frame holding 8 must leave no turn behind, since the next frame is expected to hold
        // exactly one −0.08 rad turn about Z from X = 0 with button 4.
        Frame(0, C, C, C, -1, 4, 8);
        Frame(0, C, C, C, -1, 4);
        AssertRotation(0, 0, -(float)Math.Sin(0.04), (float)Math.Cos(0.04), Pose.Rotation);
    }
}
