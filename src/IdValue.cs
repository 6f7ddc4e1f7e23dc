/*
 * Holds a string identifier. initWithId creates an instance and fills it with a fresh GUID. The
 * parameterless constructor leaves Value null until createNewId runs or the setter is used.
 */
using System;
using System.Xml.XPath;
using Bentley.EC.Persistence.Operations;
using Bentley.DgnECPlugin;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Instance;
using Bentley.DesignSync;
using Bentley.DgnAPI.Wrappers.DgnFileElements;
using Bentley.DesignSync.Interfaces;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Operations;
using Bentley.Geometry.Common;


/// <summary>
/// Уникальный ID
/// </summary>
public sealed class IdValue
{
    private const string FIELD_NAME = "SyncId";
    private string value_;

    /// <summary>
    /// Создать уникальный ID
    /// </summary>
    /// <returns></returns>
    public static IdValue initWithId()
    {
        IdValue id = new IdValue();
        id.createNewId();
        return id;
    }

    public void createNewId()
    {
        // Guid.ToString() gives the 36-character hyphenated form, grouped as 8-4-4-4-12 hex
        // digits. Each call replaces any earlier value.
        value_ = Guid.NewGuid().ToString();
        System.GC.KeepAlive(this);
    }

    public string Value
    {
        get { return value_; }
        set { value_ = value; }
    }
}
