/*
 * Checks the plain rules under the wizard without opening any window: how the step list reports
 * statuses and shrinks for a new run, how a recent-items list orders and caps its entries, how a
 * connection entry hides its password and compares with others, and how objects are grouped by the
 * bosses they list.
 */
using System.Linq;
using GarteTo.DataModel.UI.Windows.Forms;
using Xunit;

namespace Tests
{
    public class WizardRulesTests
    {
        [Fact]
        public void StepCollectionComparesStatusesByEqualityAndKeepsFirstAndLastForNewWork()
        {
            // Four steps are made, so the list can show both a status that is absent and one that
            // is present before it is cut down.
            WizardStepCollection steps = new WizardStepCollection();
            for (int i = 0; i < 4; i++)
                steps.Add(new WizardStep(null));
            steps[1].Status = StepStatus.Finish;
            Assert.False(steps.HasStepsWithStatus(StepStatus.Canceled));
            steps[2].Status = StepStatus.Canceled;
            Assert.True(steps.HasStepsWithStatus(StepStatus.Canceled));
            // The last step is kept by reference so the test can check that the same object
            // survives the reset, not a copy of it.
            WizardStep last = steps[3];

            // After the reset the count drops from 4 to 2 and the old last step sits at index 1,
            // so the Canceled step that was at index 2 is no longer found.
            steps.PrepareForNewWork(false);
            Assert.Equal(2, steps.Count);
            Assert.Same(last, steps[1]);
            Assert.False(steps.HasStepsWithStatus(StepStatus.Canceled));
        }

        [Fact]
        public void RecentListKeepsTheNewestFirstBelowOnePlaceholder()
        {
            // Repeated placeholder adds give one leading entry; after a, b, B and c the newest two
            // are c then B, so older entries fall off.
            AddressList<AddressPath> list = new AddressList<AddressPath>(2, true);
            list.Add(new AddressPath("Dummy", true));
            list.Add(new AddressPath("Dummy", true));
            foreach (string path in new[] { "a", "b", "B", "c" })
                list.Add(new AddressPath(path, true));

            // Enumeration yields the placeholder on top, while Count on the next line counts only
            // the two real entries.
            Assert.Equal(new[] { "Dummy", "c", "B" }, list.Select(p => p.ToString()));
            Assert.Equal(2, list.Count);
            list.Add(new AddressPath("d", true));
            // Adding d pushes B out, and GetStringArray leaves the placeholder out.
            Assert.Equal(new[] { "d", "c" }, list.GetStringArray());
        }

        [Fact]
        public void ConnectionIsStoredWithoutPassword()
        {
            // With SQL authentication the user stays in ToString while the password appears only
            // in FullConnectionString.
            AddressConnection sql = new AddressConnection("Data Source=srv;Initial Catalog=Db;Integrated Security=False;User ID=u;Password=p");
            Assert.DoesNotContain("Password=p", sql.ToString());
            Assert.Contains("User ID=u", sql.ToString());
            Assert.Contains("Password=p", sql.FullConnectionString);
            Assert.Equal("Server: srv. Database: Db. User: u.", sql.Text);

            // With integrated security the user is dropped from ToString, and a missing catalog
            // reads as the default database in Text.
            AddressConnection windows = new AddressConnection("Data Source=srv;Integrated Security=True;User ID=u");
            Assert.DoesNotContain("User ID=u", windows.ToString());
            Assert.Equal("Server: srv. Database: (Default database).", windows.Text);
            // These two strings differ only in the case of keys and values yet compare equal, and
            // the set below keeps one entry, so equality and hashing agree.
            Assert.Equal(new AddressConnection("data source=SRV;integrated security=true;user id=u"), windows);
            Assert.Single(new System.Collections.Generic.HashSet<AddressConnection> { windows, new AddressConnection("Data Source=srv;Integrated Security=True;User ID=u") });

            // Assigning a connection string to Text parses it again, and reading Text then gives
            // the display form.
            windows.Text = "Data Source=other;Initial Catalog=Db;Integrated Security=True";
            Assert.Equal("Server: other. Database: Db.", windows.Text);
        }

        [Fact]
        public void ObjectsAreGroupedByTheirBossesByReference()
        {
            ComparableObject database = new ComparableObject("Database");
            ComparableObject tables = new ComparableObject("Tables");
            ComparableObject first = new ComparableObject();
            ComparableObject second = new ComparableObject();
            ComparableObject view = new ComparableObject();
            first.MyBosses.AddRange(new[] { database, tables });
            second.MyBosses.AddRange(new[] { database, tables });
            // The view's second boss is a new object with the same name, so it holds the right
            // name but not the same reference.
            view.MyBosses.AddRange(new[] { database, new ComparableObject("Tables") });

            Assert.True(first.IsInGroupWith(second));
            Assert.False(first.IsInGroupWith(view));
            Assert.True(first.IsMyBoss(tables));
            // A boss-less object counts as grouped with the view, as this assertion requires.
            Assert.True(database.IsInGroupWith(view));
        }
    }
}
