/*
 * Carries the data for one tooltip: a title, a replaceable description, a full-width flag and
 * optional element info. There are two notions of equality: == and != compare only Title and
 * Description, while Equals also compares IsLarge and ElementInfo.
 */
using System;
using UnityEngine;
using SceneMain.Prefabs.Interfaces;

/// <summary>
/// Объект подсказки.
/// </summary>
public class TooltipInfo: IEquatable<TooltipInfo>
{
    /// <summary>
    /// Заголовок.
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// Описание.
    /// </summary>
    public string Description { get; private set; }

    /// <summary>
    /// Как отображать - в полную ширину или нет.
    /// </summary>
    public bool IsLarge { get; }

    public SceneMain.ElementInfo ElementInfo { get; }

    /// <summary>
    /// ElementInfo defaults to null and IsLarge to false.
    /// </summary>
    public TooltipInfo(string title, string description, bool isLarge = false, SceneMain.ElementInfo elementInfo = null)
    {
        Title           = title;
        Description     = description;
        IsLarge         = isLarge;
        ElementInfo     = elementInfo;
    }

    public void UpdateDescription(string description)
    {
        Description = description;
    }

    public static bool operator ==(TooltipInfo a, TooltipInfo b)
    {
        // Null-safe through ?.: two null references are equal, and a null compares equal to an
        // instance whose Title and Description are both null.
        return a?.Title == b?.Title && a?.Description == b?.Description;
    }

    public static bool operator !=(TooltipInfo a, TooltipInfo b)
    {
        return !(a == b);
    }

    public bool Equals(TooltipInfo other)
    {
        // The cast to object keeps this null test from calling the overloaded == above.
        return (object)other    != null
               && Title == other.Title
               && Description == other.Description
               && IsLarge == other.IsLarge
               && Equals(ElementInfo, other.ElementInfo);
    }

    public override int GetHashCode()
    {
        // Description is left out, so UpdateDescription never changes the hash; objects equal
        // under Equals still share a hash because every hashed field is also compared there.
        return HashCode.Combine(Title, IsLarge, ElementInfo);
    }
}
