/*
 * Tests for the data-model types. They check that a Shortcuts record reads columns through a
 * delegate, writes the same columns back and lists the GUIDs it refers to. They check that editing
 * a link list changes an unchanged record's state, that DataStorage merges commit groups joined
 * through a parent chain, and that SerializationUtility round-trips BaseObject lists when given
 * the concrete types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RenmeVio.Communication.ServiceModel.Utilities;
using RenmeVio.Data;
using RenmeVio.LORRAVAN;
using Xunit;

namespace RenmeVio.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ShortcutRecordFillsFromColumnsWritesThemBackAndListsItsReferences()
        {
            Guid id = Guid.NewGuid(), parent = Guid.NewGuid(), lang = Guid.NewGuid(), icon = Guid.NewGuid(), label = Guid.NewGuid();
            var row = new Dictionary<string, object>
            {
                { "ObjectID", id }, { "DateCreate", new DateTime(2020, 1, 2) }, { "UserCreate", DBNull.Value }, { "DateEdit", DBNull.Value },
                { "UserEdit", DBNull.Value }, { "ObjectType", 19 }, { "ObjectState", 0 }, { "ShortcutCaption", "News" },
                { "ShortcutParentID", parent }, { "ShortcutLangID", lang }, { "ShortcutIconID", icon }, { "ShortcutURL", "http://example.com/" },
                { "ShortcutWeightCoef", 1.5 }, { "ShortcutLocationID", DBNull.Value }, { "ShortcutType", 2 },
                { "ShortcutStartDate", DBNull.Value }, { "ShortcutStopDate", DBNull.Value },
            };
            // The constructor reads each column through the name-to-value delegate, which here
            // throws KeyNotFoundException for any column missing from the dictionary.
            var sc = new Shortcuts(name => row[name]);
            Assert.Equal("News", sc.ShortcutCaption);
            Assert.Equal(parent, sc.ShortcutParentID);
            Assert.Null(sc.ShortcutLocationID);
            // A record built from columns is expected to start as Added, not Unchanged.
            Assert.Equal(DataRowState.Added, sc.CurrentState);

            var written = new Dictionary<string, object>();
            sc.FillData((name, value) => written[name] = value);
            // Dictionary equality requires every column, DBNull values included, to be written
            // back once with its original value.
            Assert.Equal(row, written);

            sc.ShortcutLabelsID.Add(label);
            // Expected order: parent, then labels, then language, then icon.
            Assert.Equal(new[] { parent, label, lang, icon }, sc.GetReferences());
        }

        [Fact]
        public void EditingALinkListMarksAnUnchangedOwnerModified()
        {
            var sc = new Shortcuts { CurrentState = DataRowState.Unchanged };
            // A lookup must not count as an edit.
            Assert.Equal(-1, sc.ShortcutLabelsID.IndexOf(Guid.NewGuid()));
            Assert.Equal(DataRowState.Unchanged, sc.CurrentState);
            sc.ShortcutLabelsID.Add(Guid.NewGuid());
            Assert.Equal(DataRowState.Modified, sc.CurrentState);
        }

        [Fact]
        public void CommitGroupsJoinedThroughAnEntryTheyPulledInAreSentOnce()
        {
            var user = new Users { ObjectID = Guid.NewGuid() };
            var storage = new DataStorage();
            // Each queued Shortcut gets a current edit time and the same creating user, so all of
            // them belong to one user.
            Action<Guid, Guid?> queue = (id, parent) => storage.CommitObject(
                new Shortcuts { ObjectID = id, ShortcutParentID = parent, DateEdit = DateTime.UtcNow, UserCreate = user.ObjectID });
            Guid z = Guid.NewGuid(), x = Guid.NewGuid(), y = Guid.NewGuid();
            // z and x open groups; x pulls in its parent y, whose parent is z.
            queue(z, null);
            queue(x, y);
            queue(y, z);
            // Three commits form a single group, because y links x's group to z's. Parents come
            // before children: z, then y, then x.
            List<BaseObject> group = Assert.Single(storage.ExtractCommitedObjects(user));
            Assert.Equal(new[] { z, y, x }, group.Select(o => o.ObjectID));
        }

        [Fact]
        public void SerializationRoundTripKeepsModelObjectsOfKnownTypes()
        {
            var label = new Labels { ObjectID = Guid.NewGuid(), LabelCaption = "Work", DateCreate = new DateTime(2021, 5, 6) };
            var lang = new Languages { ObjectID = Guid.NewGuid(), LanguageCulture = "en-US" };
            var known = new List<Type> { typeof(Labels), typeof(Languages) };
            var stream = SerializationUtility.Serialize(new List<BaseObject> { label, lang }, known);
            // The same known-types list is passed both ways. Without it, the Labels and Languages
            // entries of a List<BaseObject> could not be mapped back to their types.
            var back = SerializationUtility.Deserialize<List<BaseObject>>(stream, known);
            Assert.Equal(2, back.Count);
            var label2 = Assert.IsType<Labels>(back[0]);
            Assert.Equal(label.ObjectID, label2.ObjectID);
            Assert.Equal("Work", label2.LabelCaption);
            Assert.Equal(label.DateCreate, label2.DateCreate);
            Assert.Equal("en-US", Assert.IsType<Languages>(back[1]).LanguageCulture);
        }
    }
}
