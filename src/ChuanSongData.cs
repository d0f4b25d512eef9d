/*
 * Saved state of one portal slot, found by index; a new record starts locked.
 */
using System;


[Serializable]
public class ChuanSongData
{
    public string index;
    public string space;
    public ChuanSongUiItem.Status status = ChuanSongUiItem.Status.UnLock;
}
