/*
 * Builds the add-in's start menu: one "kanaler" tab holding a single group of five channel items.
 * Each item carries the Setting to open when it is chosen in its "setting" attribute. ClickItem
 * reads that Setting back and passes it under the key "Setting" to the shared Default page, so
 * that one page shows whichever channel was clicked.
 */
using System;
using System.Collections.Generic;
using Microsoft.MediaCenter.Hosting;

namespace Playkanaler
{
  public class StartSetting : Setting
  {

    public StartSetting()
    {
      Tab tab = new Tab("kanaler", 0);
      Group group = new Group();
      const string resources = "resx://Playkanaler/Playkanaler.Resources/";

      Item item;
      item = new Item("SVT", 0, resources + "svt");
      item.Attributes["setting"] = new SvtSetting();
      group.Add(item);

      // Each Viasat item gets its own new ViasatSetting, because s is reassigned before every
      // item, so no two items share channel state.
      ViasatSetting s;
      s = new ViasatSetting();
      s.channel = ViasatChannel.TV3;
      // group.Count keeps item indexes equal to insertion order, 0 to 4.
      item = new Item("TV3", group.Count, resources + "tv3");
      item.Attributes["setting"] = s;
      group.Add(item);

      s = new ViasatSetting();
      s.channel = ViasatChannel.TV6;
      item = new Item("TV6", group.Count, resources + "tv6");
      item.Attributes["setting"] = s;
      group.Add(item);

      s = new ViasatSetting();
      s.channel = ViasatChannel.TV8;
      item = new Item("TV8", group.Count, resources + "tv8");
      item.Attributes["setting"] = s;
      group.Add(item);

      s = new ViasatSetting();
      s.channel = ViasatChannel.Sport;
      item = new Item("Viasat Sport", group.Count, resources + "sport");
      item.Attributes["setting"] = s;
      group.Add(item);

      tab.Add(group);
      Tabs.Add(tab);

      SelectedTabIndex = 0;
      View = SelectedTab.View = new ChannelView();
      Heading = "Play-kanaler";
    }

    public override void ClickItem(Item item)
    {
      // The cast depends on every item in this menu having been given a Setting under "setting" in
      // the constructor.
      Setting setting = (Setting)item.Attributes["setting"];
      Dictionary<string, object> c = new Dictionary<string, object>();
      c.Add("Setting", setting);
      PageSession.Current.GoToPage("resx://Playkanaler/Playkanaler.Resources/Default#Default", c);
    }
  }
}
