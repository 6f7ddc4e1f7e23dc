/*
 * Links profiles and alignments through EC relationship instances. Each added relationship becomes
 * an Item keyed under both its source and target instance ids, so a lookup from either end yields
 * the same Item. The class-name tests upper-case the name, so they match regardless of case.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using importer = geometry.ieimport;

namespace relation
{
    public sealed class Relations
    {
        const string profile = "PROFILE";
        const string align = "ALIGNMENT";

        public static string ProfileName { get { return profile; } }
        public static string AlignmentName { get { return align; } }

        /// <summary>
        /// Keys are instance ids; adding a relationship whose end is already present replaces the
        /// earlier item for that id.
        /// </summary>
        Dictionary<string, Item> dict_ = new Dictionary<string, Item>();

        public Relations() {}

        public Item createItem(IECRelationshipInstance ecRelInst)
        {
            Item item = new Item(ecRelInst.InstanceId);
            item.Source = ecRelInst.Source.InstanceId;
            item.Target = ecRelInst.Target.InstanceId;
            GC.KeepAlive(this);
            return item;
        }

        /// <summary>
        /// Indexes the relation's item under both ends, so the profile and the alignment find the
        /// same item (and so the same sync id).
        /// </summary>
        public void add(IECRelationshipInstance relation)
        {
            Item item = createItem(relation);
            dict_[item.Source] = item;
            dict_[item.Target] = item;
            GC.KeepAlive(this);
        }

        public Item getItem(string id)
        {
            Item item = null;
            // A missing id leaves item null, so the caller gets null rather than an exception.
            dict_.TryGetValue(id, out item);
            GC.KeepAlive(this);
            return item;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public static bool isProfile(IECClass ieclass)
        {
            return ieclass.Name.ToUpper() == profile;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public static bool isAlignment(IECClass ieclass)
        {
            return ieclass.Name.ToUpper() == align;
        }

        [return:MarshalAs(UnmanagedType.U1)]
        public static bool isAvailbeReleationShip(IECRelationshipInstance ecRelInst)
        {
            string sourceClassName = ecRelInst.Source.ClassDefinition.Name.ToUpper();
            string targetClassName = ecRelInst.Target.ClassDefinition.Name.ToUpper();

            // Only a profile paired with an alignment counts, in either direction; two profiles or
            // two alignments return false.
            if ((sourceClassName == profile && targetClassName == align) ||
                (sourceClassName == align   && targetClassName == profile))
            {
                return true;
            }

            return false;
        }
    }
}
