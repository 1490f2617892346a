/*
 * A UIScreen subclass that adds nothing to UIScreen's own behaviour.
 */
using UnityEngine;


public class DunkArrowsUI : UIScreen {}
