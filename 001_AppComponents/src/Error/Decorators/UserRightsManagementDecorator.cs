/*
 * Wraps user-rights management so that only user creation routes its task through the ErrorRouter.
 * Property reads and writes, the synchronous queries and the PropertyChanged event are forwarded
 * straight to the backend.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xv.Session;

namespace AppComponents.Error.Decorators
{
    internal class UserRightsManagementDecorator : IUserRightsManagement, INotifyPropertyChanged
    {
        private readonly IUserRightsManagement _backend;
        private readonly ErrorRouter _errorRouter;



        public UserRightsManagementDecorator(IUserRightsManagement backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public IReadOnlyList<IRole> Roles => _backend.Roles;

        /// <summary>
        /// Both the getter and the setter reach the backend, so assigning here changes the
        /// backend's user list.
        /// </summary>
        public IReadOnlyList<IUser> Users
        {
            get => _backend.Users; set => _backend.Users = value;
        }

        public IUser ActiveUser => _backend.ActiveUser;

        /// <summary>
        /// As with Users, setting the active role writes through to the backend.
        /// </summary>
        public IRole ActiveRole
        {
            get => _backend.ActiveRole;
            set => _backend.ActiveRole = value;
        }

        public IReadOnlyList<IRole> ActiveUserRoles => _backend.ActiveUserRoles;

        /// <summary>
        /// Handlers are attached to the backend's own event, which requires the backend to
        /// implement INotifyPropertyChanged, or the cast throws InvalidCastException.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add => ((INotifyPropertyChanged)_backend).PropertyChanged += value;
            remove => ((INotifyPropertyChanged)_backend).PropertyChanged -= value;
        }

        public IUser CreateDefaultUser()
        {
            return _backend.CreateDefaultUser();
        }

        /// <summary>
        /// The only routed member; PushTask is given a Task of IUser here, and its result is
        /// returned with that same type.
        /// </summary>
        public Task<IUser> CreateUser(string path)
        {
            return _errorRouter.PushTask(_backend.CreateUser(path));
        }

        public bool IsActiveUserInGroup(IUser group)
        {
            return _backend.IsActiveUserInGroup(group);
        }

        public bool IsCapabilityActive(string capability)
        {
            return _backend.IsCapabilityActive(capability);
        }

        /// <summary>
        /// Synchronous, so it returns nothing to route, and exceptions reach the caller directly.
        /// </summary>
        public void UpdateRoles()
        {
            _backend.UpdateRoles();
        }
    }
}
