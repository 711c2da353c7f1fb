<%@ Page Language="C#" AutoEventWireup="true" Inherits="examples_Upload" %>
