/*
 * Copies a Label's name and id onto a Labels data record, sets DateEdit to the current UTC time,
 * and sets UserCreate only when a user is passed.
 */
using System;
using RenmeVio.Core;
using RenmeVio.LORRAVAN;

namespace RenmeVio.Data.Utilities
{
    internal static class LabelsUtilities
    {
        public static void FillData(Label aLabel, ref Labels lbl, Users aUser)
        {
            DateTime now = DateTime.UtcNow;
            lbl.DateEdit = now;

            lbl.LabelCaption = aLabel.Name;
            lbl.ObjectID = aLabel.Id;

            if (aUser != null)
            {
                lbl.UserCreate = aUser.ObjectID;
            }


        }
    }
}
