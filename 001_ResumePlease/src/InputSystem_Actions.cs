// Written by hand in the form the Input System package generates from InputSystem_Actions.inputactions
// (maps UI, Dialog and Interview; keyboard/mouse and gamepad bindings).
using System;
using UnityEngine.InputSystem;

public partial class @InputSystem_Actions : IDisposable
{
    /// <summary>
    /// Set once in the constructor and never replaced. Each wrapper builds its own asset from the
    /// JSON, so two wrappers hold separate actions with separate enabled state, and enabling one
    /// does not enable the other.
    /// </summary>
    public InputActionAsset asset { get; }
    /// <summary>
    /// Parses the JSON, then resolves every map and action by name into readonly fields. With
    /// throwIfNotFound true, a spelling mismatch between the JSON and these lookup strings fails
    /// here, at construction, rather than turning up later as a null action. Nothing is enabled
    /// yet: callers must call Enable on the wrapper or on one of the map views before any action
    /// reports input.
    /// </summary>
    public @InputSystem_Actions()
    {
        // Three maps of Button actions: UI holds Pause, Dialog holds Next, and Interview holds
        // eleven actions. Every binding names its action by its name inside the same map, and its
        // groups field ties it to a control scheme through that scheme's bindingGroup. Every
        // action has at least one Keyboard&Mouse binding and exactly one Gamepad binding. Dialog
        // Next, for example, fires on space, enter, the left mouse button or the south face
        // button. With initialStateCheck false, a control already held when its map is enabled is
        // not reported until it changes.
        asset = InputActionAsset.FromJson(@"{
        ""name"": ""InputSystem_Actions"",
        ""maps"": [
            {
                ""name"": ""UI"",
                ""id"": ""71ff7152-6d15-db86-eb50-fcac245d183b"",
                ""actions"": [
                    {
                        ""name"": ""Pause"",
                        ""type"": ""Button"",
                        ""id"": ""3e3de6b2-4fff-266d-bd72-9e0b19469d30"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""5ad5a7d8-ea5b-c2fc-5f80-5dac37955566"",
                        ""path"": ""<Keyboard>/escape"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Pause"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""d6d59452-413e-ecad-b57e-7b4b955ea4e3"",
                        ""path"": ""<Gamepad>/start"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Pause"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            },
            {
                ""name"": ""Dialog"",
                ""id"": ""d2ab4283-0caa-7a02-b36d-96a46dd44b8d"",
                ""actions"": [
                    {
                        ""name"": ""Next"",
                        ""type"": ""Button"",
                        ""id"": ""94d4d881-cde6-8d2f-c8b4-c454569c7a4b"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""4db40146-a4e3-efd2-2043-397384d2d5f1"",
                        ""path"": ""<Keyboard>/space"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Next"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""0349ae2c-f833-edef-18cb-eb81e466c0b8"",
                        ""path"": ""<Keyboard>/enter"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Next"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""45934fb9-4ffd-5cac-6a22-bc712fbc668b"",
                        ""path"": ""<Mouse>/leftButton"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Next"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""4e5e8f33-8025-d4bb-d961-a1ff6158ac15"",
                        ""path"": ""<Gamepad>/buttonSouth"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Next"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            },
            {
                ""name"": ""Interview"",
                ""id"": ""cb20d178-2d89-5ed3-da2b-5cad6179462d"",
                ""actions"": [
                    {
                        ""name"": ""Tab1"",
                        ""type"": ""Button"",
                        ""id"": ""c6a824ab-2429-8b62-fbce-a4b9f4c51819"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Tab2"",
                        ""type"": ""Button"",
                        ""id"": ""7a94b813-2ae6-8a99-8db2-2ab232891e94"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Tab3"",
                        ""type"": ""Button"",
                        ""id"": ""d21121e6-1e59-c8cf-b518-f19948e31f4b"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Tab4"",
                        ""type"": ""Button"",
                        ""id"": ""103c82d2-beda-85c5-d959-bda1006d8e6f"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Thanks"",
                        ""type"": ""Button"",
                        ""id"": ""fa709e32-6520-52c1-5e81-c0d6c8647fc1"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""News"",
                        ""type"": ""Button"",
                        ""id"": ""b13b5ef2-238a-df87-da23-6365f420bc53"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Trash"",
                        ""type"": ""Button"",
                        ""id"": ""66a0f98d-d983-8406-5640-86cbd0a67c56"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Hire"",
                        ""type"": ""Button"",
                        ""id"": ""ff73f2c2-d1a8-827d-af4b-74b45b840ac1"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Next"",
                        ""type"": ""Button"",
                        ""id"": ""1e1592e5-da27-35a3-845c-79532f64b508"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""Expedited"",
                        ""type"": ""Button"",
                        ""id"": ""107793d9-1a45-0928-5f44-6058fa8690e3"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    },
                    {
                        ""name"": ""NextStamp"",
                        ""type"": ""Button"",
                        ""id"": ""1bc68d1f-a406-728c-4ae8-a7c0e6114699"",
                        ""expectedControlType"": """",
                        ""processors"": """",
                        ""interactions"": """",
                        ""initialStateCheck"": false
                    }
                ],
                ""bindings"": [
                    {
                        ""name"": """",
                        ""id"": ""954fb277-c34f-91f9-bb1f-36c74c39702f"",
                        ""path"": ""<Keyboard>/1"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Tab1"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""df07b9e4-c66a-34f8-e74a-e7e3ccf01ac2"",
                        ""path"": ""<Gamepad>/dpad/up"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Tab1"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""56ba4cd8-f1d3-b487-d0ec-d669cbebf8d1"",
                        ""path"": ""<Keyboard>/2"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Tab2"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""54524491-8726-2dab-7b46-56b49aeb9d26"",
                        ""path"": ""<Gamepad>/dpad/right"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Tab2"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""a64265c6-2283-fb2b-f009-325a5b3f0537"",
                        ""path"": ""<Keyboard>/3"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Tab3"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""2463283c-fc30-853c-90f8-3d2428a73baf"",
                        ""path"": ""<Gamepad>/dpad/down"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Tab3"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""c6228d4c-19c9-1cb0-5a5f-eea0a523c2d7"",
                        ""path"": ""<Keyboard>/4"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Tab4"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""f8de6464-11ed-0f34-b02b-bbc4238bedb0"",
                        ""path"": ""<Gamepad>/dpad/left"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Tab4"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""7b16c82e-8a33-2ddb-9ab7-e9822e7f65f1"",
                        ""path"": ""<Keyboard>/q"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Thanks"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""e1427c99-0c5a-20a9-3038-7280521d78e9"",
                        ""path"": ""<Gamepad>/buttonNorth"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Thanks"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""8a011fbe-a083-c89b-7081-e99dfe8cd7fb"",
                        ""path"": ""<Keyboard>/tab"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""News"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""e24214ff-5d84-e363-9d8d-fb419e93daca"",
                        ""path"": ""<Gamepad>/select"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""News"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""6a20c6ae-7d12-5ce4-be67-f821c20d80c1"",
                        ""path"": ""<Keyboard>/x"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Trash"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""238dd803-3388-95bf-3f02-9449e887ecab"",
                        ""path"": ""<Gamepad>/leftShoulder"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Trash"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""4438843d-e06f-3742-0f05-16eb576a3d0b"",
                        ""path"": ""<Keyboard>/h"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Hire"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""db8b4adf-3d91-7725-ce67-9cf5e76e38c7"",
                        ""path"": ""<Gamepad>/rightShoulder"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Hire"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""bd5113e2-1eb7-8526-7155-b2984cf4039e"",
                        ""path"": ""<Keyboard>/n"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Next"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""60c19668-b87b-b561-5b11-67ce12d9f313"",
                        ""path"": ""<Gamepad>/buttonWest"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Next"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""a02dd6eb-ad01-eb20-e080-4cfdb983cd18"",
                        ""path"": ""<Keyboard>/f"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""Expedited"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""4782a898-f23c-af3d-1d45-e2a7a032e3f6"",
                        ""path"": ""<Gamepad>/rightTrigger"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""Expedited"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""cb786132-2b29-0291-f113-051824a8599a"",
                        ""path"": ""<Keyboard>/s"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Keyboard&Mouse"",
                        ""action"": ""NextStamp"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    },
                    {
                        ""name"": """",
                        ""id"": ""9f23087b-d6d6-edaf-f45e-5c8c2193d6ab"",
                        ""path"": ""<Gamepad>/leftTrigger"",
                        ""interactions"": """",
                        ""processors"": """",
                        ""groups"": "";Gamepad"",
                        ""action"": ""NextStamp"",
                        ""isComposite"": false,
                        ""isPartOfComposite"": false
                    }
                ]
            }
        ],
        ""controlSchemes"": [
            {
                ""name"": ""Keyboard&Mouse"",
                ""bindingGroup"": ""Keyboard&Mouse"",
                ""devices"": [
                    { ""devicePath"": ""<Keyboard>"", ""isOptional"": false, ""isOR"": false },
                    { ""devicePath"": ""<Mouse>"", ""isOptional"": false, ""isOR"": false }
                ]
            },
            {
                ""name"": ""Gamepad"",
                ""bindingGroup"": ""Gamepad"",
                ""devices"": [
                    { ""devicePath"": ""<Gamepad>"", ""isOptional"": false, ""isOR"": false }
                ]
            }
        ]
    }");
        // UI
        m_UI = asset.FindActionMap("UI", throwIfNotFound: true);
        // Cached once, so UI.Pause needs no string lookup per access and returns the same
        // InputAction for the wrapper's whole lifetime. It fires on Escape or the gamepad Start
        // button.
        m_UI_Pause = m_UI.FindAction("Pause", throwIfNotFound: true);
        // Dialog
        m_Dialog = asset.FindActionMap("Dialog", throwIfNotFound: true);
        // Looked up inside the Dialog map, so this is Dialog's Next on space, enter, the left
        // mouse button and the south face button. It is a separate action from the Interview map's
        // Next cached below, even though the names match.
        m_Dialog_Next = m_Dialog.FindAction("Next", throwIfNotFound: true);
        // Interview
        m_Interview = asset.FindActionMap("Interview", throwIfNotFound: true);
        // Tab1 to Tab4 pair the digit keys 1 to 4 with the d-pad directions taken clockwise from
        // up. Tab1 is up, Tab2 right, Tab3 down and Tab4 left.
        m_Interview_Tab1 = m_Interview.FindAction("Tab1", throwIfNotFound: true);
        m_Interview_Tab2 = m_Interview.FindAction("Tab2", throwIfNotFound: true);
        m_Interview_Tab3 = m_Interview.FindAction("Tab3", throwIfNotFound: true);
        m_Interview_Tab4 = m_Interview.FindAction("Tab4", throwIfNotFound: true);
        // Thanks sits on Q and the north face button.
        m_Interview_Thanks = m_Interview.FindAction("Thanks", throwIfNotFound: true);
        // News is bound to the keyboard's Tab key and the gamepad Select button. That Tab key has
        // nothing to do with the Tab1 to Tab4 actions, whose keyboard bindings are digits.
        m_Interview_News = m_Interview.FindAction("News", throwIfNotFound: true);
        // Trash and Hire take the two shoulder buttons, left for Trash and right for Hire, with X
        // and H on the keyboard.
        m_Interview_Trash = m_Interview.FindAction("Trash", throwIfNotFound: true);
        m_Interview_Hire = m_Interview.FindAction("Hire", throwIfNotFound: true);
        // Interview's Next is bound to N and the west face button. None of these overlap Dialog's
        // Next bindings, so with both maps enabled a single press never fires both Next actions.
        m_Interview_Next = m_Interview.FindAction("Next", throwIfNotFound: true);
        // Expedited is on F and the right trigger. The trigger is an analog control, and a Button
        // action counts it as pressed only once it passes the press threshold.
        m_Interview_Expedited = m_Interview.FindAction("Expedited", throwIfNotFound: true);
        // NextStamp mirrors Expedited on the left trigger, with S on the keyboard.
        m_Interview_NextStamp = m_Interview.FindAction("NextStamp", throwIfNotFound: true);
    }

    /// <summary>
    /// Destroys the asset that FromJson created, and Unity defers the actual destruction until
    /// after the current frame's update loop. The cached map and action fields keep pointing into
    /// the destroyed asset, so neither the wrapper nor any view taken from it should be used
    /// afterwards.
    /// </summary>
    public void Dispose()
    {
        UnityEngine.Object.Destroy(asset);
    }

    /// <summary>
    /// Enables every map in the asset together, so UI, Dialog and Interview all listen at once. To
    /// keep only one map live, skip this and call Enable on that map's view instead.
    /// </summary>
    public void Enable()
    {
        asset.Enable();
    }

    /// <summary>
    /// Disables all three maps, including any that were enabled one by one through the UI, Dialog
    /// or Interview views.
    /// </summary>
    public void Disable()
    {
        asset.Disable();
    }

    /// <summary>
    /// Passes straight to the asset, so the search covers all three maps. A bare name that two maps
    /// share, such as Next, is ambiguous, while the Dialog/Next or Interview/Next form picks one.
    /// With throwIfNotFound false, a miss returns null instead of throwing.
    /// </summary>
    public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
    {
        return asset.FindAction(actionNameOrId, throwIfNotFound);
    }

    // UI
    private readonly InputActionMap m_UI;
    /// <summary>
    /// Resolved from the UI map in the constructor. Being readonly, it guarantees that the view's
    /// Pause property always hands back this same action object.
    /// </summary>
    private readonly InputAction m_UI_Pause;
    /// <summary>
    /// A value-type view over the wrapper. It holds only a reference back to the wrapper, so
    /// copying or recreating it is cheap, and every copy reads the same map and action. A default
    /// UIActions has a null wrapper and throws NullReferenceException on any member access.
    /// </summary>
    public struct UIActions
    {
        private @InputSystem_Actions m_Wrapper;
        /// <summary>
        /// Only stores the wrapper. Nothing is looked up or enabled here, so building a view has no
        /// effect on input state.
        /// </summary>
        public UIActions(@InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        public InputAction @Pause => m_Wrapper.m_UI_Pause;
        /// <summary>
        /// Get returns the map cached in the constructor. Enable, Disable and enabled all go
        /// through it, so they act on the UI map alone and leave Dialog and Interview as they are.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_UI; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// InputActionMap.enabled is true while any action in the map is enabled. It therefore also
        /// reads true if Pause was enabled directly rather than through this view.
        /// </summary>
        public bool enabled => Get().enabled;
        /// <summary>
        /// Lets the view be passed wherever an InputActionMap is expected, such as a call that
        /// takes a map, without writing Get().
        /// </summary>
        public static implicit operator InputActionMap(UIActions set) { return set.Get(); }
    }
    /// <summary>
    /// Builds a new view on every read. Being a struct, it allocates nothing on the heap, and since
    /// all copies share this wrapper, keeping one or reading the property again gives the same
    /// result.
    /// </summary>
    public UIActions @UI => new UIActions(this);

    // Dialog
    private readonly InputActionMap m_Dialog;
    /// <summary>
    /// Dialog's Next, cached from the Dialog map. It is distinct from m_Interview_Next even though
    /// both actions carry the name Next.
    /// </summary>
    private readonly InputAction m_Dialog_Next;
    /// <summary>
    /// Same pattern as UIActions, but over the Dialog map only. Its Enable and Disable leave the UI
    /// and Interview maps untouched.
    /// </summary>
    public struct DialogActions
    {
        private @InputSystem_Actions m_Wrapper;
        public DialogActions(@InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// Always returns the Dialog action, never the Interview one, because the field was
        /// resolved inside the Dialog map.
        /// </summary>
        public InputAction @Next => m_Wrapper.m_Dialog_Next;
        public InputActionMap Get() { return m_Wrapper.m_Dialog; }
        /// <summary>
        /// Enabling Dialog alone makes space, enter, the left mouse button and the gamepad south
        /// button all trigger Next, while Interview's keys stay silent.
        /// </summary>
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        public bool enabled => Get().enabled;
        /// <summary>
        /// Converts to the Dialog InputActionMap, so the view can go straight into calls that take
        /// a map.
        /// </summary>
        public static implicit operator InputActionMap(DialogActions set) { return set.Get(); }
    }
    /// <summary>
    /// Returns a fresh view on each read. As with UI, all views share this wrapper's state.
    /// </summary>
    public DialogActions @Dialog => new DialogActions(this);

    // Interview
    private readonly InputActionMap m_Interview;
    /// <summary>
    /// One readonly field per Interview action. The constructor fills them in the same order as the
    /// map's actions list in the JSON.
    /// </summary>
    private readonly InputAction m_Interview_Tab1;
    private readonly InputAction m_Interview_Tab2;
    private readonly InputAction m_Interview_Tab3;
    private readonly InputAction m_Interview_Tab4;
    private readonly InputAction m_Interview_Thanks;
    private readonly InputAction m_Interview_News;
    private readonly InputAction m_Interview_Trash;
    private readonly InputAction m_Interview_Hire;
    private readonly InputAction m_Interview_Next;
    private readonly InputAction m_Interview_Expedited;
    private readonly InputAction m_Interview_NextStamp;
    /// <summary>
    /// View over the Interview map exposing all eleven actions. Like the other views it holds only
    /// the wrapper reference, so a default-constructed one fails on first use.
    /// </summary>
    public struct InterviewActions
    {
        private @InputSystem_Actions m_Wrapper;
        public InterviewActions(@InputSystem_Actions wrapper) { m_Wrapper = wrapper; }
        /// <summary>
        /// Each property returns the field cached in the constructor, so reading these every frame
        /// costs no name lookup.
        /// </summary>
        public InputAction @Tab1 => m_Wrapper.m_Interview_Tab1;
        public InputAction @Tab2 => m_Wrapper.m_Interview_Tab2;
        public InputAction @Tab3 => m_Wrapper.m_Interview_Tab3;
        public InputAction @Tab4 => m_Wrapper.m_Interview_Tab4;
        public InputAction @Thanks => m_Wrapper.m_Interview_Thanks;
        public InputAction @News => m_Wrapper.m_Interview_News;
        public InputAction @Trash => m_Wrapper.m_Interview_Trash;
        public InputAction @Hire => m_Wrapper.m_Interview_Hire;
        /// <summary>
        /// Interview's own Next, on N and the west face button. Dialog.Next is a different action
        /// with different bindings.
        /// </summary>
        public InputAction @Next => m_Wrapper.m_Interview_Next;
        public InputAction @Expedited => m_Wrapper.m_Interview_Expedited;
        public InputAction @NextStamp => m_Wrapper.m_Interview_NextStamp;
        /// <summary>
        /// Get, Enable and Disable touch only the Interview map, so Interview can be switched on
        /// while Dialog stays off, or both can run together.
        /// </summary>
        public InputActionMap Get() { return m_Wrapper.m_Interview; }
        public void Enable() { Get().Enable(); }
        public void Disable() { Get().Disable(); }
        /// <summary>
        /// True while any Interview action is enabled, not only when all eleven are. Disabling a
        /// single action directly leaves this reading true.
        /// </summary>
        public bool enabled => Get().enabled;
        /// <summary>
        /// Implicit conversion to the Interview InputActionMap, for passing the view where a map is
        /// required.
        /// </summary>
        public static implicit operator InputActionMap(InterviewActions set) { return set.Get(); }
    }
    /// <summary>
    /// Like UI and Dialog, this returns a new lightweight view on each read, and every view works
    /// on the same wrapper.
    /// </summary>
    public InterviewActions @Interview => new InterviewActions(this);
}
