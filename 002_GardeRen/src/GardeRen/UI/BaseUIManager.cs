/*
 * Manages UI panels keyed by a panel enum: a registry filled by attribute scanning maps enum
 * values to concrete panel classes, a dictionary caches one live instance per enum, and a stack
 * holds the panels open in the window. PushPanel, PopPanel and DisposePanel keep topmostPanel
 * equal to the stack's top and drive the panel calls OnStart, OnEnter, OnExit and OnDispose.
 * Global panels sit in the dictionary and a separate list, and their cache entries survive
 * DisposeAllPanel. RegisterUIPanelConfig must run before any panel is created, because creation
 * looks types up in its registry.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GardeRen.Core;
using GardeRen.Core.Singletons;

namespace GardeRen.UI
{
    public class BaseUIManager<PanelEnum, PanelType, T> : SingletonEntity<T>
        where PanelEnum : Enum
        where PanelType : class, BasePanel<PanelEnum>
        where T : Entity
    {
        private PanelType topmostPanel;
        public PanelType TopmostPanel => topmostPanel;
        /// <summary>
        /// Exposes the live stack, so pushing or popping through it skips the lifecycle calls and
        /// can break the rule that topmostPanel equals the stack's top.
        /// </summary>
        public Stack<PanelType> PanelStack => panelStack;
        public void Init()
        {
        }
        public override void Awake(params object[] initData)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
        }
        /// <summary>
        /// 将一个全局面板置为Dispose状态
        /// </summary>
        /// <param name="panel"></param>
        public virtual void DisposeGlobalPanel(PanelType panel)
        {
            if (panel == null) return;
            // Only the global list and the cache are updated; if the panel is also on the stack it
            // stays there.
            globalPanelStatck.Remove(panel);
            panel.OnDispose();
            panelDict.Remove(panel.PanelType);
        }
        /// <summary>
        /// 添加侧重保存至GlobalPanelStack的全局面板
        /// </summary>
        /// <param name="panelEnum"></param>
        /// <returns></returns>
        public virtual PanelType AddGlobalPanel(PanelEnum panelEnum)
        {
            PanelType panel = GetPanelInDict(panelEnum);
            // Throws when any panel for this enum is already cached, global or not, so a global
            // panel must be added before that enum is ever pushed.
            if (panel != null) throw new Exception($"[UI]ERROR => {panelEnum}全局面板已存在");
            panel = GenerateNewPanel(panelEnum);
            panelDict.Add(panelEnum, panel);
            panel.OnStart();
            globalPanelStatck.Add(panel);
            return panel;
        }
        /// <summary>
        /// 获取全局面板
        /// </summary>
        /// <param name="panelEnum"></param>
        /// <returns></returns>
        public PanelType GetGlobalPanel(PanelEnum panelEnum)
        {
            PanelType panel = GetPanelInDict(panelEnum);
            if (panel == null) throw new Exception($"[UI]ERROR => {panelEnum}全局面板不存在");
            return panel;
        }
        /// <summary>
        /// 显示面板
        /// </summary>
        /// <param name="panelType"></param>
        /// <param name="list"></param>
        public virtual PanelType PushPanel(PanelEnum panelType, params object[] list)
        {
            //将之前的面板删除
            if (topmostPanel != null)
            {
               // The previous top receives OnExit but stays on the stack so PopPanel can resume it
               // later; the check enforces that topmostPanel matches the stack's top.
               PanelType topPanel = panelStack.Peek();
               if (topPanel != topmostPanel)
                   throw new Exception("top 和 topmostpanel 不相同");
               topPanel.OnExit();
               topmostPanel = null;
            }
            // A cached instance is reused; only a missing one is created, cached and started, and
            // a disposed cached one is started again.
            PanelType panel = GetPanelInDict(panelType);
            if (panel == null)
            {
                panel = GenerateNewPanel(panelType);
                topmostPanel = panel;
                panelDict.Add(panelType, panel);
                panel.OnStart();
            }
            else if (panel.IsDispose)
            {
                panel.OnStart();
            }
            topmostPanel = panel;
            panel.OnEnter(list);
            // The panel is pushed even if it is already on the stack, so pushing one enum twice
            // leaves two entries for the same instance. Example: push A, push B gives stack A,B
            // with A exited; PopPanel then exits B and re-enters A without arguments.
            panelStack.Push(panel);
            return panel;
        }
        /// <summary>
        /// 删除掉最顶层的面板
        /// </summary>
        public void PopPanel()
        {
            // Popping an empty stack does nothing.
            if (panelStack.Count <= 0) return;
            PanelType topPanel = panelStack.Pop();
            if (topPanel != topmostPanel)
                throw new Exception("top 和 topmostpanel 不相同");
            topPanel.OnExit();
            topmostPanel = null;
            // When the stack becomes empty there is no panel to resume and topmostPanel stays
            // null.
            if (panelStack.Count <= 0) return;
            PanelType resumePanel = panelStack.Peek();
            topmostPanel = resumePanel;
            resumePanel.OnEnter();
        }
        /// <summary>
        /// 获取最顶层的面板
        /// </summary>
        public PanelType GetTopmostPanel()
        {
            return topmostPanel;
        }
        /// <summary>
        /// 获取指定类型面板
        /// </summary>
        /// <param name="panelType"></param>
        /// <returns></returns>
        public PanelType GetPanel(PanelEnum panelType)
        {
            // Returns the cached instance or null and never creates one, unlike GetGlobalPanel,
            // which throws when it is missing.
            if (!panelDict.TryGetValue(panelType, out PanelType panel)) return null;
            return panel;
        }
        /// <summary>
        /// 从字典中获取指定面板
        /// </summary>
        /// <param name="panelType"></param>
        /// <returns></returns>
        private PanelType GetPanelInDict(PanelEnum panelType)
        {
            if (!panelDict.TryGetValue(panelType, out PanelType panel)) return null;
            return panel;
        }
        /// <summary>
        /// 从字典中获取指定面板，没有则创建一个新实例
        /// </summary>
        /// <param name="panelType"></param>
        /// <returns></returns>
        private PanelType GetPanelInDict(PanelEnum panelType, params object[] list)
        {
            if (!panelDict.TryGetValue(panelType, out PanelType panel))
            {
                panel = GenerateNewPanel(panelType);
                panelDict.Add(panelType, panel);
                panel.OnStart();
            }
            else if (panel.IsDispose)
            {
                panel.OnStart();
            }
            return panel;
        }
        /// <summary>
        /// 创建新的面板对象
        /// </summary>
        /// <param name="panelType"></param>
        /// <returns></returns>
        protected virtual PanelType GenerateNewPanel(PanelEnum panelType)
        {
            // The enum is looked up in the registry that RegisterUIPanelConfig fills;
            // Activator.CreateInstance then needs a public parameterless constructor on the
            // registered type.
            if (!panelTypeConfig.TryGetValue(panelType, out Type type))
            {
                Log.Error($"[UI]ERROR => {panelType}找不到面板");
            }
            PanelType panel = (PanelType)Activator.CreateInstance(type);
            // Stamping the enum on the panel is what lets disposal remove its cache entry later
            // through panel.PanelType.
            panel.PanelType = panelType;
            return panel;
        }
        /// <summary>
        /// 将全局面板和窗口栈的面板全部置为Dispose状态
        /// </summary>
        public void DisposeAllPanel()
        {
            // Every stack entry is popped without OnExit; global panels are only taken off the
            // stack, while the others are disposed and dropped from the cache.
            while (panelStack.Count > 0)
            {
                PanelType panel = panelStack.Pop();
                if (!globalPanelStatck.Contains(panel))
                {
                    panel.OnDispose();
                    panelDict.Remove(panel.PanelType);
                }
            }
            // Iterates over a copy because removing keys while enumerating panelDict itself
            // throws; cached non-global panels that were not on the stack are dropped here without
            // OnDispose.
            foreach (var kv in new Dictionary<PanelEnum, PanelType>(panelDict))
            {
                if (globalPanelStatck.Contains(kv.Value))
                    continue;
                panelDict.Remove(kv.Key);
            }
            topmostPanel = null;
        }
        /// <summary>
        /// 将指定面板置为Dispose状态
        /// </summary>
        /// <param name="panelEnum"></param>
        public void DisposePanel(PanelEnum panelEnum)
        {
            if (!panelDict.TryGetValue(panelEnum, out PanelType panel)) return;
            DisposePanel(panel);
        }
        /// <summary>
        /// 将指定面板置为Dispose状态并且退出
        /// </summary>
        /// <param name="panel"></param>
        public void DisposePanel(PanelType panel)
        {
            if (panel == null) return;
            if (panel == topmostPanel)
                topmostPanel = null;
            // Popping into a temporary stack and pushing back reverses order twice, so the
            // original order survives with every entry of the target removed. Example:
            // bottom-to-top A,B,C disposing B gives temp C then A, and pushing back restores A,C.
            Stack<PanelType> tempStack = new Stack<PanelType>();
            while (panelStack.Count > 0)
            {
                PanelType p = panelStack.Pop();
                if (p != panel)
                    tempStack.Push(p);
                else
                    p.OnExit();
            }
            while (tempStack.Count > 0)
            {
                panelStack.Push(tempStack.Pop());
            }
            // The panel is disposed and uncached whether or not it was on the stack; OnExit runs
            // only for stack entries.
            panel.OnDispose();
            panelDict.Remove(panel.PanelType);
            // A disposed top hands over to the panel below it, which resumes as after PopPanel.
            if (topmostPanel == null && panelStack.Count > 0)
            {
                topmostPanel = panelStack.Peek();
                topmostPanel.OnEnter();
            }
        }
        /// <summary>
        /// Manager中的tick 一般用来每帧更新topmostPanel
        /// </summary>
        public override void Update()
        {
            // Only the panel on top of the stack gets OnUpdate each frame; panels below it receive
            // no updates.
            PanelType topPanel = panelStack.Count > 0 ? panelStack.Peek() : default;
            topPanel?.OnUpdate();
        }
        /// <summary>
        /// 注册面板
        /// </summary>
        /// <param name="assemblies"></param>
        public void RegisterUIPanelConfig(Assembly[] assemblies)
        {
            foreach (var assembly in assemblies)
            {
                // Assembly.GetTypes throws ReflectionTypeLoadException when any type in the
                // assembly fails to load.
                Type[] types = assembly.GetTypes();
                foreach (var type in types)
                {
                    if (type.IsAbstract) continue;
                    UIPanel2Attribute uiPanel = type.GetCustomAttribute<UIPanel2Attribute>();
                    if (uiPanel == null) continue;
                    // The integer is parsed through its decimal string, so an attribute value of 3
                    // maps to enum value 3 even when no named member has that value.
                    PanelEnum panelEnum = (PanelEnum)Enum.Parse(typeof(PanelEnum), uiPanel.type.ToString());
                    // The first type found for an enum value wins; later types with the same value
                    // are skipped silently.
                    if (!panelTypeConfig.TryGetValue(panelEnum, out _))
                    {
                        panelTypeConfig.Add(panelEnum, type);                   //注册字典
                    }
                }
            }
        }
        /// <summary>
        /// 保存在窗口中的面板
        /// </summary>
        private Stack<PanelType> panelStack = new Stack<PanelType>();
        /// <summary>
        /// 保存掌握所有面板对象的字典
        /// </summary>
        public Dictionary<PanelEnum, PanelType> panelDict = new Dictionary<PanelEnum, PanelType>();
        /// <summary>
        /// 实现把具体的面板类（具体类型事先不知道）和特定的面板枚举类型关联起来的机制
        /// </summary>
        private Dictionary<PanelEnum, Type> panelTypeConfig = new Dictionary<PanelEnum, Type>();
        /// <summary>
        /// 保存所有全局面板的列表
        /// </summary>
        private List<PanelType> globalPanelStatck = new List<PanelType>();
    }
}
