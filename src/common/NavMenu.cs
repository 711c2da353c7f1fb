/*
 * Keeps a two-level menu in two static dictionaries and renders it as HTML. Top-level entries are
 * keyed by id; child entries are keyed by their own id and carry a parentId. addMenu accepts a
 * child only after its parent exists, and removeMenu drops an entry and its direct children.
 * getMenuHTML walks the parents and, for each one, scans every child. Because the dictionaries are
 * static, all requests in the application share them, and the output order follows the
 * dictionaries' enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DsmsWebProject.common
{
    /// <summary>
    /// 模块动态菜单类
    /// </summary>
    public static class NavMenu
    {
        /// <summary>
        /// Top-level entries keyed by id. addMenu puts an entry here only when its parentId is null
        /// or empty.
        /// </summary>
        public static Dictionary<string, _Menu> _ParentMenu = new Dictionary<string, _Menu>();
        /// <summary>
        /// Child entries keyed by their own id, so a child id must be unique across all parents,
        /// not just within one.
        /// </summary>
        public static Dictionary<string, _Menu> _ChildMenu = new Dictionary<string, _Menu>();

        /// <summary>
        /// A value type: reading an entry from a dictionary yields a copy, so changing a field on
        /// it leaves the stored entry unchanged.
        /// </summary>
        public struct _Menu
        {
            public string id;
            public string parentId;
            public string name;
            public string title;
            public string iconCss;
            public string css;
            public string href;

            public _Menu(string _id, string _parentId, string _name, string _title, string _iconCss, string _css, string _href)
            {
                this.id = _id;
                this.parentId = _parentId;
                this.name = _name;
                this.title = _title;
                this.iconCss = _iconCss;
                this.css = _css;
                this.href = _href;
            }
        }

        /// <summary>
        /// 清空菜单按钮
        /// </summary>
        public static void clearMenu()
        {
            _ParentMenu.Clear();
            _ChildMenu.Clear();
        }
        /// <summary>
        /// 移除菜单按钮
        /// </summary>
        public static void removeMenu(string id)
        {
            // Removing from both dictionaries lets one call handle either a parent id or a child
            // id. Remove on a missing key simply returns false.
            if (_ParentMenu.ContainsKey(id))
                _ParentMenu.Remove(id);

            _ChildMenu.Remove(id);
            // Removes every child under id. The loop goes over a copy, because Remove during the
            // enumeration of the dictionary itself throws.
            foreach (_Menu menu in _ChildMenu.Values.ToList())
            {
                if (menu.parentId == id)
                {
                    _ChildMenu.Remove(menu.id);
                }
            }
        }
        /// <summary>
        /// 添加菜单按钮
        /// </summary>
        public static void addMenu(string id, string parentId, string name, string title, string iconCss, string css, string href)
        {
            // Null or empty ids are ignored without any signal.
            if (string.IsNullOrEmpty(id))
                return;
            // An empty parentId makes a top-level entry. A duplicate id is ignored, so the first
            // entry's values are kept.
            if (string.IsNullOrEmpty(parentId))
            {
                if (!_ParentMenu.ContainsKey(id))
                    _ParentMenu.Add(id, new _Menu(id, parentId, name, title, iconCss, css, href));
            }
            else
            {
                // A child whose parent is not yet registered is dropped, so parents must be added
                // before their children.
                if (! _ParentMenu.ContainsKey(parentId))
                    return;
                if (!_ChildMenu.ContainsKey(id))
                    _ChildMenu.Add(id, new _Menu(id, parentId, name, title, iconCss, css, href));
            }
        }

        /// <summary>
        /// 获取菜单按钮HTML
        /// </summary>
        public static string getMenuHTML()
        {
            string html = "";
            // With no parents, the result is an empty string even if children are stored.
            if (NavMenu._ParentMenu.Count < 1)
                return html;
            else
            {
                html = "";
                foreach (string key1 in NavMenu._ParentMenu.Keys)
                {
                    _Menu oMenu1 = NavMenu._ParentMenu[key1];
                    // Each parent becomes a div whose id is the parent's name, with title, iconcss
                    // and class taken from the entry. Its children follow inside a ul list.
                    html += "<div id=\"" + oMenu1.name + "\" title=\"" + oMenu1.title + "\" iconcss=\"" + oMenu1.iconCss + "\" class=\"" + oMenu1.css + "\">"
                        + "<ul class=\"nlist\" style=\"margin-top: 3px;\">";
                    // For P parents and C children this makes P×C checks. Each child is written
                    // under the parent whose id equals its parentId.
                    foreach (string key2 in NavMenu._ChildMenu.Keys)
                    {
                        _Menu oMenu2 = NavMenu._ChildMenu[key2];
                        if (oMenu2.parentId != oMenu1.id)
                            continue;

                        // Each link runs the client function f_addTab(name, title, href), which
                        // must exist on the page that hosts this HTML. The title is also the link
                        // text.
                        html += "<li><a class=\"" + oMenu2.css + "\" href=\"javascript:f_addTab('" + oMenu2.name + "','" + oMenu2.title + "','" + oMenu2.href + "')\">" + oMenu2.title + "</a></li>";
                    }
                    html += "</ul></div>";
                }
                return html;
            }
        }
        
    }
}
