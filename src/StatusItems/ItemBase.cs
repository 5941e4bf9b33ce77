/*
 * Provides the shared tree-node behaviour for diagnosis status items. Subclasses supply a Name and
 * may override CheckItemState, which CheckState calls recursively down Children to cache each
 * node's own status. Status then combines that cached value with the children's, so CheckState
 * must run before Status reflects the current hardware. Localized strings are looked up in
 * resource tables chosen by the item's runtime type. The message a subclass puts in Text is
 * exposed through Type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.Paint.TPU.Controls;
using DRAVEVIO.Robotics.Paint.Resources;
using D = System.Drawing;
using DRAVEVIO.Robotics.Paint.TPU;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.Robot.Diagnosis.StatusItems
{
  /// <summary>
  /// Base class of the tree items of type StatusItem
  /// </summary>
  public abstract class ItemBase : ITpuPropertyItem
  {
    #region PrivateMembers

    List<ITpuPropertyItem> m_lstChildren;
    string m_Text;
    ItemStatus m_ItemStatus;
    TpuPropertyGrid m_Grid;

    #endregion

    #region Implementation

    public abstract string Name { get; }

    protected string Text
    {
      get { return m_Text; }
      set { m_Text = value; }
    }

    protected TpuPropertyGrid Grid
    {
      get { return m_Grid; }
    }

    public ItemBase(TpuPropertyGrid grid)
    {
      m_Grid = grid;
      m_lstChildren = new List<ITpuPropertyItem>();
      m_ItemStatus = ItemStatus.Ok;
    }

    protected string GetString(Type type, string id)
    {
      return ResourceManager.Instance.LoadResources(type).GetString(id);
    }

    protected string GetString(object obj)
    {
      return ResourceManager.Instance.LoadResources(obj.GetType()).GetString(obj);
    }

    /// <summary>
    /// Fills the WrongStateMessage resource with, in order, the item kind, its name, the localized
    /// actual value and then the localized expected value. Each value is looked up by itself in its
    /// own type's resources.
    /// </summary>
    protected string GetStateMessage(string type, string name, object expected, object value)
    {
      return string.Format(GetString(GetType(), "WrongStateMessage"),
          type, name, GetString(value), GetString(expected));
    }

    protected virtual ItemStatus CheckItemState()
    {
      return ItemStatus.Ok;
    }

    #endregion

    #region Public members

    public virtual void CheckState()
    {
      m_ItemStatus = CheckItemState();
      foreach (ITpuPropertyItem child in Children)
      {
        ItemBase itemBase = child as ItemBase;
        if (itemBase != null)
        {
          itemBase.CheckState();
        }
      }
    }

    public virtual ItemStatus Status
    {
      get
      {
        // The worst status wins: a child's Warning only lowers Ok, and the first Error ends the
        // scan. Example: own Ok with children Warning then Ok gives Warning, while own Error stays
        // Error whatever the children are.
        ItemStatus currentChildItemStatus = m_ItemStatus;
        foreach (ITpuPropertyItem child in Children)
        {
          ItemBase childItem = child as ItemBase;
          if (childItem != null)
          {
            if ((childItem.Status == ItemStatus.Warning) && (currentChildItemStatus == ItemStatus.Ok))
            {
              currentChildItemStatus = ItemStatus.Warning;
            }
            else if (childItem.Status == ItemStatus.Error)
            {
              currentChildItemStatus = ItemStatus.Error;
              break;
            }
          }
        }
        return currentChildItemStatus;
      }
    }

    public virtual void Disconnect()
    {
      foreach (ITpuPropertyItem child in Children)
      {
        ItemBase childItem = child as ItemBase;
        if (childItem != null)
        {
          childItem.Disconnect();
        }
      }
    }

    #endregion

    #region PublicProperties

    public IList<ITpuPropertyItem> Children
    {
      get { return m_lstChildren; }
    }

    public bool Expanded { get; set; }

    public bool ReadOnly { get; set; }

    public object Tag { get; set; }

    /// <summary>
    /// Returns the message held in Text, which subclasses set in CheckItemState or in event
    /// handlers; it is not a type name.
    /// </summary>
    public string Type
    {
      get { return m_Text; }
    }

    public object Value
    {
      get { return GetString(GetType(), Status.ToString()); }
    }
    
    public virtual D.SolidBrush BackgroundBrush { get; set; }
    #endregion

  
  }

}
