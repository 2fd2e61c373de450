/*
 * Four-member enum; NONE is 0, so default-initialised fields read as NONE.
 */
using UnityEngine;

public enum MailHeadType
{
    NONE,
    Family,
    Narrative,
    DormManagement,
}
