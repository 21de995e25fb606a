<%@ Page Language="C#" AutoEventWireup="true" Inherits="time.track_portal.Temperature.DashTemperatureSource" %>[<%= dataSourceMoviments %>]
