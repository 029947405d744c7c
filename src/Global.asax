<%@ Application Codebehind="Global.asax.cs" Inherits="admin.elravel.gov.vn.MvcApplication" Language="C#" %>
