/*
 * Carries a client login request: application name, user name and password, the requested action
 * and a mobile flag, each stored in a private backing field.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShClientLogin
    {
        public enum LoginAction
        {
            Login,
            ResetPassword,
            CheckLogin
        }

        private string applicationName;
        private string username;
        private string password;
        /// <summary>
        /// Defaults to Login, so a request that never sets Action is treated as a plain login.
        /// </summary>
        private LoginAction action = LoginAction.Login;
        private bool isMobile = false;

        /// <summary>
        /// Required marks these three for DataAnnotations validation; Action and IsMobile are not
        /// required and fall back to Login and false.
        /// </summary>
        [Required]
        public string ApplicationName
        {
            get { return this.applicationName; }
            set { this.applicationName = value; }
        }

        [Required]
        public string Username
        {
            get { return this.username; }
            set { this.username = value; }
        }

        [Required]
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        public LoginAction Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        public bool IsMobile
        {
            get { return this.isMobile; }
            set { this.isMobile = value; }
        }
    }
}
