using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;

namespace Playkanaler
{
  /// <summary>
  /// Root page: one "kanaler" tab holding SVT and four Viasat channels, each item carrying the
  /// Setting to open.
  /// </summary>
  public class StartSetting : Setting
  {

    public StartSetting()
    {
      Tab ut = new Tab("kanaler", 0);
      Group ug = new Group();
      const string r = "resx://Playkanaler/Playkanaler.Resources/";

      Item u;
      u = new Item("SVT", 0, r + "svt");
      u.Attributes["setting"] = new SvtSetting();
      ug.Add(u);

      ViasatSetting s;
      s = new ViasatSetting();
      s.channel = ViasatChannel.TV3;
      // ug.Count keeps item indexes equal to insertion order, 0 to 4.
      u = new Item("TV3", ug.Count, r + "tv3");
      u.Attributes["setting"] = s;
      ug.Add(u);

      s = new ViasatSetting();
      s.channel = ViasatChannel.TV6;
      u = new Item("TV6", ug.Count, r + "tv6");
      u.Attributes["setting"] = s;
      ug.Add(u);

      s = new ViasatSetting();
      s.channel = ViasatChannel.TV8;
      u = new Item("TV8", ug.Count, r + "tv8");
      u.Attributes["setting"] = s;
      ug.Add(u);

      s = new ViasatSetting();
      s.channel = ViasatChannel.Sport;
      u = new Item("Viasat Sport", ug.Count, r + "sport");
      u.Attributes["setting"] = s;
      ug.Add(u);

      ut.Add(ug);
      Tabs.Add(ut);

      SelectedTabIndex = 0;
      View = SelectedTab.View = new ChannelView();
      Heading = "Play-kanaler";
    }

    public override void ClickItem(Item item)
    {
      // The cast needs a Setting under "setting" on every item. The constructor sets one on all
      // five.
      Setting setting = (Setting)item.Attributes["setting"];
      Dictionary<string, object> c = new Dictionary<string, object>();
      c.Add("Setting", setting);
      PageSession.Current.GoToPage("resx://Playkanaler/Playkanaler.Resources/Default#Default", c);
    }
  }
}
