/*
 * Checks that the editor's grid follows the online manager and keyboard focus. Login disables the
 * grid and logout enables it again. Once the project is closed or the editor disposed, login
 * leaves the grid enabled. Moving focus onto the grid and away sets and clears HasFocus on every
 * cell's CellCustomisation tag.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BriraLia.DraleTia.Tests
{
    public class OnlineAndFocusTests
    {
        [Fact]
        public void GridLocksWhileTheDeviceIsOnline()
        {
            using (var host = new Host())
            {
                host.Show();
                host.OnlineMgr.Login(host.Device);
                Assert.False(host.Grid.Enabled);
                host.OnlineMgr.Logout(host.Device);
                Assert.True(host.Grid.Enabled);

                // After the project is closed, a login no longer disables the grid.
                host.ObjectMgr.CloseProject();
                host.OnlineMgr.Login(host.Device);
                Assert.True(host.Grid.Enabled);
            }

            using (var host = new Host())
            {
                // A page closed while the project stays open no longer follows login.
                host.Show();
                // The grid is kept before disposal so it can still be checked after the editor is
                // gone.
                var grid = host.Grid;
                ((IDisposable)host.Editor).Dispose();
                host.OnlineMgr.Login(host.Device);
                Assert.True(grid.Enabled);
            }
        }

        [Fact]
        public void EnteringAndLeavingThePageSetsAndClearsCellFocus()
        {
            using (var host = new Host())
            {
                host.Show();
                var other = new TextBox();
                host.Form.Controls.Add(other);
                var cells = host.Grid.Rows.Cast<DataGridViewRow>().SelectMany(row => row.Cells.Cast<DataGridViewCell>()).ToList();

                // Assigning ActiveControl moves focus, and each cell's tag must report it;
                // Assert.All checks every cell of every row.
                host.Form.ActiveControl = host.Grid;
                Assert.All(cells, cell => Assert.True(((CellCustomisation)cell.Tag).HasFocus));
                host.Form.ActiveControl = other;
                Assert.All(cells, cell => Assert.False(((CellCustomisation)cell.Tag).HasFocus));
            }
        }
    }
}
