/*
 * Fills one ranking entry: PlayerModel loads the avatar into icon and the border into frame, and
 * the name goes straight into nameText.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Monster;

public class HappyJoyIconView : View {
    public Image icon;
    public Image frame;
    public Text nameText;
    public void setUI(string avatar,string url,string avatarBorder,string name) {
        Model<PlayerModel>.Self.getUserIcon(icon, avatar, url);
        nameText.text = name;
        Model<PlayerModel>.Self.getUserIconBorder(frame, avatarBorder);
    }
}
