/*
 * Non-generic panel lifecycle contract: start, per-frame update, enter with arguments, exit,
 * dispose, and a panel type query.
 */
using UnityEngine;
using GardeRen;

namespace GardeRen.UI;

public interface BasePanel
{
    void OnStart();

    bool IsDispose();

    void OnStart(string pkgName, string resName, UIPanelType panelType);

    void OnUpdate();

    void OnEnter(params object[] list);

    void OnExit();

    void OnDispose();
    UIPanelType GetPanelType();
}
