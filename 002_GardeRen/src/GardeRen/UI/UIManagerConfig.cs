/*
 * Fluent builder that collects UI setup settings: resource package names, panel and component
 * types found by attribute scanning, a design resolution and a command line flag. Each setter
 * returns the same instance so calls can be chained. The getters hand out copies of the lists, so
 * callers cannot change the stored settings through them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using UnityEngine;

namespace GardeRen.UI
{
    public class UIManagerConfig
    {
        private List<string> _resourcesPackages = new List<string>();
        private List<Type> _uiPanelTypes = new List<Type>();
        private List<Type> _uiComponentTypes = new List<Type>();
        /// <summary>
        /// The design resolution defaults to 1920x1080 until SetDesignResolution replaces it.
        /// </summary>
        private Vector2Int _designResolution = new Vector2Int()
        {
            x = 1920,
            y = 1080
        };
        private bool _openCommandLine;
        
        /// <summary>
        /// 设置UI Manager需要使用的资源包
        /// </summary>
        public UIManagerConfig SetResourcePackages(string[] packages)
        {
            // Replaces any earlier package list instead of appending; a null array makes ToList
            // throw ArgumentNullException.
            _resourcesPackages = packages.ToList();
            return this;
        }
        
        /// <summary>
        /// 设置UI Manager需要从GamePlay中的哪些程序集加载UI(检测标签与UIPanelAttribute)
        /// 如果程序集中存在此Attribute自动绑定
        /// </summary>
        public UIManagerConfig BindAssemblyUIPanels(Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
            {
                // Types accumulate across calls, so binding the same assembly twice adds each type
                // twice.
                var assemblyTypes = assembly.GetTypes();
                foreach (var type in assemblyTypes)
                {
                    // Abstract types are skipped because they cannot be instantiated as panels or
                    // components.
                    if (type.IsAbstract) continue;

                    var uiPanelAttr = type.GetCustomAttribute<UIPanelAttribute>();
                    var uiComponentAttr = type.GetCustomAttribute<UIComponentAttribute>();
                    
                    var isUIPanel = uiPanelAttr != null;
                    var isUIComponent = uiComponentAttr != null;
                    
                    // A type that carries both attributes is recorded only as a panel.
                    if(isUIPanel)
                        _uiPanelTypes.Add(type);
                    else if (isUIComponent)
                        _uiComponentTypes.Add(type);
                }
            }
            
            return this;
        }
        
        public UIManagerConfig SetDesignResolution(int x, int y)
        {
            _designResolution = new Vector2Int(x, y);
            return this;
        }

        /// <summary>
        /// 设置是否开启命令行
        /// </summary>
        /// <param name="open"></param>
        public UIManagerConfig EnableCommandLine(bool open)
        {
            _openCommandLine = open;
            return this;
        }
        
        public bool CommandLine => _openCommandLine;
        
        /// <summary>
        /// Returns a new list on each read, so edits to it never reach the stored packages.
        /// </summary>
        public List<string> ResourcePackages => _resourcesPackages.ToList();
        
        public Type[] UIPanelTypes => _uiPanelTypes.ToArray();
        
        public Type[] UIComponentTypes => _uiComponentTypes.ToArray();
        
        public Vector2Int DesignResolution => _designResolution;
    }
}
