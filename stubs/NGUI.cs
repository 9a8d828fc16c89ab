// Stand-in for NGUI (UI library): the widget members that the menus call, as plain fields.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text = ""; }
public class UIButton : MonoBehaviour { public bool isEnabled = true; public GameObject tweenTarget; }
public class UISprite : MonoBehaviour { public Color color = Color.white; }
public class UIScrollBar : MonoBehaviour { public float value; }
